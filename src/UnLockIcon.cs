using System;
using UnityEngine;

public class UnLockIcon : MonoBehaviour
{
    [SerializeField]
    private OnClickCallAction m_Click;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Stores the tap handler that runs when the icon is clicked.
    /// </summary>
    public void click(System.Action act) {
        m_Click.m_Action = act;
    }
}
