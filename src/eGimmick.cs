/// <summary>
/// Lists the eight gimmick kinds, from BOX to IRONBAR, with default integer values 0 to 7 in
/// declaration order.
/// </summary>
public enum eGimmick
{
	BOX,
	JUMPROPE,
    BALL ,
    JUMPBOX ,
    CAR , 
    BICYCLE ,
    HOPPING,
    IRONBAR,

}
