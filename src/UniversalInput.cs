using UnityEngine;

/// <summary>
/// Keys held through the on-screen buttons. CarController sets them and MCar reads them.
/// </summary>
public class UniversalInput
{
	public static bool UpKey;
	public static bool DownKey;
	public static bool LeftKey;
	public static bool RightKey;
	public static bool NitroKey;
	public static bool ResetKey;
}
