/*
 * Each physics step moves the body by Velocity times Speed per second through MovePosition, e.g.
 * (1,0) with Speed 2 moves 2 units a second.
 */
using UnityEngine;

public class RigidyBody2DMovement : MonoBehaviour {

    public Rigidbody2D Rigid;
    [System.NonSerialized]
    public Vector2 Velocity;
    [System.NonSerialized]
    public float Speed;

    void FixedUpdate()
    {
        Rigid.MovePosition(Rigid.position + Velocity * Time.fixedDeltaTime * Speed );
    } 
}
