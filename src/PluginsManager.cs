/*
 * Integer codes for game status and side colour: status runs from -1 for unknown to 5 for drawn,
 * red is 0 and black is 1.
 */
using UnityEngine;

public class PluginsManager {

	public const int hoxGAME_STATUS_UNKNOWN = -1;
	public const int hoxGAME_STATUS_OPEN = 0;
    public const int hoxGAME_STATUS_READY = 1;
    public const int hoxGAME_STATUS_IN_PROGRESS = 2;
    public const int hoxGAME_STATUS_RED_WIN = 3;
    public const int hoxGAME_STATUS_BLACK_WIN = 4;
    public const int hoxGAME_STATUS_DRAWN = 5;

    public const int hoxCOLOR_RED = 0;
    public const int hoxCOLOR_BLACK = 1;
}
