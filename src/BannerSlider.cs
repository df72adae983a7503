/*
 * Cycles a grid's children through a centering component, stepping one child every slide_interval
 * time units and wrapping at both ends. The constructor finds the grid by name, hooks onCenter
 * into the centering component and starts the timer. onUpdate must be called every frame: it
 * rebuilds the instance-id-to-position map and fires the timed step. Manual next/prev, the timed
 * step and the centering callback all share idx and prev_time, and the callback resets prev_time
 * and sets idx to the centered child's position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ionic.Zip;

public class BannerSlider
{
    /// <summary>
    /// If no object has grid_name, the constructor returns early with go_idx left null; onUpdate
    /// then exits at its grid check.
    /// </summary>
    public BannerSlider(String grid_name,long _slide_interval, System.Action<int> _onCenterEx = null)
    {
        idx = 0;
        slide_interval = _slide_interval;
        grid = GameObject.Find(grid_name);
        
        if (!grid)
        {
            Debug.Log("BannerSlider : Constructor : grid null ");
            return;
        }
        
        grid.GetComponent<UICenterOnChild>().onCenter = onCenter;
        
        go_idx = new Dictionary<int,int>();
        
        prev_time = dataContainer.getLocalTime();
        
        if (_onCenterEx != null)
        {
            onCenterEx = _onCenterEx;
        }
    }
    
    public void next()
    {
        slide(true);
    }

    public void prev()
    {
        slide(false);
    }
    
    void slide(bool is_next)
    {
        if (is_next)
        {
            // Wraps forward: with 4 children, idx 3 steps to 0, and prev from 0 steps to 3.
            idx++;
            if (idx > grid.transform.childCount-1 ) {
                idx = 0;
            }
        }
        else
        {
            idx--;
            if (idx < 0 ) {
                idx = grid.transform.childCount-1;
            }
        }
        grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(idx));
    }

    public void onUpdate()
    {
        if (!grid || grid.transform.childCount <= 0) { return ; } 
        for (int i = 0; i < grid.transform.childCount; ++i) {
            int instance_id = grid.transform.GetChild(i).gameObject.GetInstanceID();
            go_idx[instance_id] = i;
        }
        // Stale entries make the sizes differ when children change, so the slider snaps to the
        // first child, restarts the timer and drops the map to be rebuilt next frame.
        if (go_idx.Count != grid.transform.childCount) {
            grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(0));
            prev_time = dataContainer.getLocalTime();
            go_idx.Clear();
            return ;
        }

        if (dataContainer.getLocalTime() - prev_time >= slide_interval)
        {
            if( grid.GetComponent<UICenterOnChild>() == null )
            {
                return ;
            }
            GameObject cur_center = grid.GetComponent<UICenterOnChild>().centeredObject;
            // go_idx was rebuilt earlier in this same call, so the centered child's position is
            // present in the map.
            int center_idx = go_idx[cur_center.GetInstanceID()];
            if (idx != center_idx && idx != 0) { 
                idx = center_idx+1;
            }
            next();
            prev_time = dataContainer.getLocalTime();
        }
    }

    public void onCenter(GameObject go)
    {
        prev_time = dataContainer.getLocalTime();
        // Keeps idx equal to the centered child's position, so the next timed or manual step
        // starts from there; onCenterEx receives that same position.
        idx = go_idx[go.GetInstanceID()];
        if (onCenterEx != null)
        {
            onCenterEx(idx);
        }
    }

    public void resetPosition()
    {
        grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    int idx;
    Dictionary<int, int> go_idx; 
    long prev_time;
    GameObject grid;
    /// <summary>
    /// Measured in the units of dataContainer.getLocalTime(); the constructor always overwrites
    /// this default.
    /// </summary>
    long slide_interval = 3;
    System.Action<int> onCenterEx;
}
