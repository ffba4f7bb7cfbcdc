/*
 * Player options cached in fields. Each property setter writes its new value to player prefs at
 * once, while Init loads them all without writing back.
 */
using UnityEngine;
using System;

[Serializable]
public class GameSettings
{
	private bool _muteFX = false;
	private bool _muteMusic = false;
	private bool _buttonSteering;
	private bool _wheelSteering = false;
	private bool _tiltSteering;
	private bool _rightHanded;
	/// <summary>
	/// These initial values are only defaults until Init overwrites them with saved ones.
	/// </summary>
	private int _sensitivity = 5;
	private bool _crashProtectionFirst = true;
	
	
	public bool muteFX
	{
		get{ return _muteFX; }
		set
		{
			_muteFX = value;
			PlayerPrefsX.SetBool("MuteFX", _muteFX);
		}
	}
	
	public bool muteMusic
	{
		get{ return _muteMusic; }
		set
		{
			_muteMusic = value;
			PlayerPrefsX.SetBool("MuteMusic", _muteMusic);
		}
	}
	
	public bool buttonSteering
	{
		get{ return _buttonSteering; }
		set
		{
			_buttonSteering = value;
			PlayerPrefsX.SetBool("ButtonsSteering", _buttonSteering);
		}
	}
	
	public bool wheelSteering
	{
		get{ return _wheelSteering; }
		set
		{
			_wheelSteering = value;
			PlayerPrefsX.SetBool("WheelSteering", _wheelSteering);
		}
	}
	
	public bool tiltSteering
	{
		get{ return _tiltSteering; }
		set
		{
			_tiltSteering = value;
			PlayerPrefsX.SetBool("TiltSteering", _tiltSteering);
		}
	}
	
	public bool rightHanded
	{
		get{ return _rightHanded; }
		set
		{
			_rightHanded = value;
			PlayerPrefsX.SetBool("RightHanded", _rightHanded);
		}
	}
	
	public int sensitivity
	{
		get{ return _sensitivity; }
		set
		{
			_sensitivity = value;
			// Sensitivity is stored as a plain PlayerPrefs int, unlike the bool options.
			PlayerPrefs.SetInt("Sensitivity", _sensitivity);
		}
	}
	
	public bool crashProtectionFirst
	{
		get{ return _crashProtectionFirst; }
		set
		{
			_crashProtectionFirst = value;
			PlayerPrefsX.SetBool("CrashProtectionFirst", _crashProtectionFirst);
		}
	}
	
	public void Init()
	{
		_muteFX = PlayerPrefsX.GetBool("MuteFX", false);
		_muteMusic = PlayerPrefsX.GetBool("MuteMusic", false);
		_wheelSteering = PlayerPrefsX.GetBool("WheelSteering", false);
		_buttonSteering = PlayerPrefsX.GetBool("ButtonsSteering", false);
		_tiltSteering = PlayerPrefsX.GetBool("TiltSteering", false);
		
		// If no steering mode was saved as on, wheel steering is chosen; this default stays in
		// memory only until a setter saves it.
		if(!_wheelSteering && !_tiltSteering && !_buttonSteering)
		{
			_wheelSteering = true;
		}
		
		// When nothing is saved, right-handed layout and crash protection first default to true
		// and sensitivity to 5.
		_rightHanded = PlayerPrefsX.GetBool("RightHanded", true);
		_sensitivity = PlayerPrefs.GetInt("Sensitivity", 5);
		_crashProtectionFirst = PlayerPrefsX.GetBool("CrashProtectionFirst", true);
	}
}
