/// <summary>
/// Tags and layers that the scene's objects are set up with.
/// </summary>
public static class TagManager
{
	public const string parkingArea = "ParkingArea";
	public const string checkpoint = "Checkpoint";
	public const int obstacleLayer = 8;
}
