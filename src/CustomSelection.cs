using UnityEngine;

public class CustomSelection
{
	// The chosen buttress (0 = random among the unlocked ones) and climber.
	public static int idButtress = 1;
	public static int idClimber = 1;
	// Buttresses 1..7 and climbers 1..9; the first of each is free.
	public static bool[] OPEN_BUTTRESS = new bool[7];
	public static bool[] OPEN_CLIMBER = new bool[9];

	public static void GetSetting ()
	{
		idButtress = PlayerPrefs.GetInt ("ID_BUTTRESS", 1);
		idClimber = PlayerPrefs.GetInt ("ID_CLIMBER", 1);
		for (int i = 0; i < OPEN_BUTTRESS.Length; i++) {
			OPEN_BUTTRESS [i] = PlayerPrefs.GetInt ("OPEN_BUTTRESS" + (i + 1), i == 0 ? 1 : 0) == 1;
		}
		for (int i = 0; i < OPEN_CLIMBER.Length; i++) {
			OPEN_CLIMBER [i] = PlayerPrefs.GetInt ("OPEN_CLIMBER" + (i + 1), i == 0 ? 1 : 0) == 1;
		}
	}
}
