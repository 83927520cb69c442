/*
 * Base for the windows UIManager drives, with empty hooks for init, open and close that subclasses
 * override.
 */
using UnityEngine;

public class UIWindowBase : MonoBehaviour
{
    public virtual void OnInit()
    {
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }
}
