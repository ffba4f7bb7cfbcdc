/*
 * Ties one on-screen settings button to one field of the shared GameManager settings. When the
 * button is enabled, and on each press, its sprite is shown or hidden to match that field. A press
 * first writes the new value, then refreshes the sprite, and for the steering and handedness
 * choices also hides the twin sprites of the rival buttons so only the chosen option stays lit.
 * Music presses also call GameManager.MusicToggle, and handedness presses reach TouchSteering
 * while a game is running.
 */
using UnityEngine;

public class SettingsButtons : MonoBehaviour
{   
    public enum SettingsButtonTypes
    {
        wheel,
        buttons,
        tilt,
        music,
        sfx,
		rightHanded,
		leftHanded
    }
    /// <summary>
    /// Picks which setting this button reads and writes, and so which branch runs in both switches.
    /// </summary>
    public SettingsButtonTypes button;
    
    /// <summary>
    /// Lit when the option is in effect; for music and sfx that means not muted.
    /// </summary>
    public UISprite buttonSprite;
	/// <summary>
	/// Sprites of the other buttons in the same exclusive group; every one is hidden after this
	/// button is chosen.
	/// </summary>
	public UISprite[] twinButtonsSprites;
	
	void OnEnable()
	{
		// UpdateButtonSprite dereferences the GameManager instance, so the refresh is skipped
		// outside play mode or before that singleton exists.
		if(Application.isPlaying)
		{
			if(SingletonBehaviour<GameManager>.instance != null)
			{
				UpdateButtonSprite();
			}
		}
	}
	
    /// <summary>
    /// Shows the sprite when the steering flag is true; music and sfx are inverted, so a muted
    /// channel hides it. Both handedness buttons read the single rightHanded flag with opposite
    /// meaning, so exactly one of the pair is lit, e.g. rightHanded false lights leftHanded and
    /// hides rightHanded.
    /// </summary>
    void UpdateButtonSprite()
    {
        switch(button)
        {
        case SettingsButtonTypes.wheel:
            if(SingletonBehaviour<GameManager>.instance.settings.wheelSteering == true)
            {
                buttonSprite.enabled = true;
            }
            else
            {
                buttonSprite.enabled = false;
            }
            break;
        case SettingsButtonTypes.buttons:
            if(SingletonBehaviour<GameManager>.instance.settings.buttonSteering == true)
            {
                buttonSprite.enabled = true;
            }
            else
            {
                buttonSprite.enabled = false;
            }
            break;
        case SettingsButtonTypes.tilt:
            if(SingletonBehaviour<GameManager>.instance.settings.tiltSteering == true)
            {
                buttonSprite.enabled = true;
            }
            else
            {
                buttonSprite.enabled = false;
            }
            break;
        case SettingsButtonTypes.music:
            if(SingletonBehaviour<GameManager>.instance.settings.muteMusic == true)
            {
                buttonSprite.enabled = false;
            }
            else
            {
                buttonSprite.enabled = true;
            }
            break;
        case SettingsButtonTypes.sfx:
            if(SingletonBehaviour<GameManager>.instance.settings.muteFX == true)
            {
                buttonSprite.enabled = false;
            }
            else
            {
                buttonSprite.enabled = true;
            }
            break;
		case SettingsButtonTypes.rightHanded:
			if(SingletonBehaviour<GameManager>.instance.settings.rightHanded == false)
            {
                buttonSprite.enabled = false;
            }
            else
            {
                buttonSprite.enabled = true;
            }
			break;
		case SettingsButtonTypes.leftHanded:
			if(SingletonBehaviour<GameManager>.instance.settings.rightHanded == false)
            {
                buttonSprite.enabled = true;
            }
            else
            {
                buttonSprite.enabled = false;
            }
			break;
        }
    }
    /// <summary>
    /// NGUI calls this with true on press-down and false on release; only the press-down acts, so
    /// one tap changes a setting once.
    /// </summary>
    void OnPress(bool pressed)
    {
        if(pressed == true)
        {
            switch(button)
            {
            case SettingsButtonTypes.wheel:
                WheelSteering();
                break;
            case SettingsButtonTypes.buttons:
                ButtonsSteering();
                break;
            case SettingsButtonTypes.tilt:
                TiltSteering();
                break;
            case SettingsButtonTypes.music:
                Music();
                break;
            case SettingsButtonTypes.sfx:
                Sfx();
                break;
			case SettingsButtonTypes.rightHanded:
				RightHanded();
				break;
			case SettingsButtonTypes.leftHanded:
				LeftHanded();
				break;
            }
        }
    }
    /// <summary>
    /// The three steering flags are kept exclusive: each steering handler sets one true and both
    /// others false. Settings are written before the sprite refresh so the sprite reflects the new
    /// value.
    /// </summary>
    void WheelSteering()
    {
        SingletonBehaviour<GameManager>.instance.settings.wheelSteering = true;
        SingletonBehaviour<GameManager>.instance.settings.buttonSteering = false;
        SingletonBehaviour<GameManager>.instance.settings.tiltSteering = false;
        UpdateButtonSprite();
		DisableTwinSprites();
    }
    void ButtonsSteering()
    {
        SingletonBehaviour<GameManager>.instance.settings.wheelSteering = false;
        SingletonBehaviour<GameManager>.instance.settings.buttonSteering = true;
        SingletonBehaviour<GameManager>.instance.settings.tiltSteering = false;
        UpdateButtonSprite();
		DisableTwinSprites();
    }
    void TiltSteering()
    {
        SingletonBehaviour<GameManager>.instance.settings.wheelSteering = false;
        SingletonBehaviour<GameManager>.instance.settings.buttonSteering = false;
        SingletonBehaviour<GameManager>.instance.settings.tiltSteering = true;
        UpdateButtonSprite();
		DisableTwinSprites();
    }
    void Music()
    {
        // Flips the flag, e.g. false to true mutes and hides the sprite; MusicToggle runs after
        // the flip, so it sees the new value.
        SingletonBehaviour<GameManager>.instance.settings.muteMusic = !SingletonBehaviour<GameManager>.instance.settings.muteMusic;
        UpdateButtonSprite();
        SingletonBehaviour<GameManager>.instance.MusicToggle();
    }
    void Sfx()
    {
        // An independent toggle with no group, so no twin sprites are touched.
        SingletonBehaviour<GameManager>.instance.settings.muteFX = !SingletonBehaviour<GameManager>.instance.settings.muteFX;
        UpdateButtonSprite();
    }
	void RightHanded()
    {
		SingletonBehaviour<GameManager>.instance.settings.rightHanded = true;
        UpdateButtonSprite();
		DisableTwinSprites();
		// The on-screen layout is switched only during a game; otherwise just the stored setting
		// changes.
		if(SingletonBehaviour<GameManager>.instance.inGame == true)
		{
			SingletonBehaviour<TouchSteering>.instance.ChangeToRightHanded();
		}
    }
	void LeftHanded()
    {
		SingletonBehaviour<GameManager>.instance.settings.rightHanded = false;
        UpdateButtonSprite();
		DisableTwinSprites();
		if(SingletonBehaviour<GameManager>.instance.inGame == true)
		{
			SingletonBehaviour<TouchSteering>.instance.ChangeToLeftHanded();
		}
    }
    /// <summary>
    /// Hides the rival sprites only; this button's own sprite is lit by the UpdateButtonSprite call
    /// before it.
    /// </summary>
    void DisableTwinSprites()
	{
		foreach (UISprite uisprite in twinButtonsSprites) 
		{
			uisprite.enabled = false;
		}
	}
}
