/*
 * Data holder for one gimmick: fire and arrival positions, space and block position arrays, an
 * optional continuous arrival with its own arrays, and a gauge amount.
 */
using UnityEngine;

public class GimmickInfo {

    public GimmickInfo()
    {
        no = 0;
        
        fire_pos = Vector2.zero;
        arrive_pos = Vector2.zero;

        // The arrays start as null rather than empty, so readers must check for null before
        // iterating.
        space_pos = null;
        block_pos = null;
        
        isContinuous = false;
        continuous_arrive_pos = Vector2.zero;
        continuous_space_pos = null;
        continuous_block_pos = null;

        ex_gauge = 0;
    }

    public int no
    {
        get;
        set;
    }

    public Vector2 fire_pos
    {
        get;
        set;
    }
    public Vector2 arrive_pos
    {
        get;
        set;
    }
    
    public Vector2[] space_pos
    {
        get;
        set;
    }
    public Vector2[] block_pos
    {
        get;
        set;
    }
    
    public bool isContinuous
    {
        get;
        set;
    }
    public Vector2 continuous_arrive_pos
    {
        get;
        set;
    }
    public Vector2[] continuous_space_pos
    {
        get;
        set;
    }
    public Vector2[] continuous_block_pos
    { 
        get;
        set;
    }

    public int ex_gauge
    {
        get;
        set;
    }
}
