// Stand-in for EasyTouch's ETCInput and ETCJoystick (not its code): named joysticks that the host holds in a direction.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class ETCInput
{
    private static readonly Dictionary<string, ETCJoystick> s_Joysticks = new Dictionary<string, ETCJoystick>();
    internal static readonly Dictionary<string, Vector2> s_Held = new Dictionary<string, Vector2>();

    public static ETCJoystick GetControlJoystick(string ctrlName)
    {
        return s_Joysticks.TryGetValue(ctrlName, out var js) && js != null ? js : null;
    }

    // The host's finger: the joystick of that name is held in this direction (its length at most 1) from the
    // next frame on, raising onMove each frame; Vector2.zero lets go.
    public static void SetJoystickAxis(string ctrlName, Vector2 axis)
    {
        float m = Mathf.Sqrt(axis.x * axis.x + axis.y * axis.y);
        if (m > 1) axis = new Vector2(axis.x / m, axis.y / m);
        s_Held[ctrlName] = axis;
    }

    internal static void Register(ETCJoystick js)
    {
        s_Joysticks[js.name] = js;
    }

    internal static void Unregister(ETCJoystick js)
    {
        if (s_Joysticks.TryGetValue(js.name, out var known) && ReferenceEquals(known, js)) s_Joysticks.Remove(js.name);
    }
}

// A joystick is known by its object's name.
public class ETCJoystick : MonoBehaviour
{
    [System.Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    public OnMoveHandler onMove = new OnMoveHandler();

    private void Awake()
    {
        ETCInput.Register(this);
    }

    private void OnDestroy()
    {
        ETCInput.Unregister(this);
    }

    private void Update()
    {
        ETCInput.s_Held.TryGetValue(name, out var held);
        if (held.x != 0 || held.y != 0) onMove.Invoke(held);
    }
}
