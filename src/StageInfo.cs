/*
 * Holds per-stage data with defaults set in the constructor: zero counts with one slot per gimmick
 * kind, and a start time text of "0:00". extreme_gauge_max keeps the int default of zero.
 */
using UnityEngine;

public class StageInfo
{
    public StageInfo()
    {
        no = 0;
        this.gimmick_num = new int[FixedParameter.GIMMICK_KIND_NUM];
        this.start_time = "0:00";
        this.perform_third = 0;
    }

    public int no
    {
        get;
        set;
    }

    public int[] gimmick_num
    {
        get;
        set;
    }

    public string start_time
    {
        get;
        set;
    }

    public int extreme_gauge_max
    {
        get;
        set;
    }

    public int perform_third
    {
        get;
        set;
    }
}
