/*
 * Event data that carries a single loading progress value.
 */
using UnityEngine;

public class LoadingEventArgs : System.EventArgs
{
    public LoadingEventArgs()
    {

    }

    public float ProgressValue { get; set; }
}
