/*
 * Spins the object clockwise at 360 degrees per second per unit of its parent's x distance from
 * stationX, so it stops turning once the parent reaches that x.
 */
using UnityEngine;
using EduUtils.Events;

public class Wheel : MonoBehaviour
{
    public float stationX;
    public Transform _parent;
    public float _distance;

    public void Awake()
    {
        _parent = transform.parent;
    }

    public void FixedUpdate()
    {
        if (_parent != null)
        {
            _distance = Vector2.Distance(_parent.position, new Vector2(stationX, _parent.position.y));
            transform.Rotate(0f, 0f, -360 * Time.deltaTime * Mathf.Abs(_distance));
        }
    }
}
