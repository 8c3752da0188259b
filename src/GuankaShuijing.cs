/*
 * Holds a crystal's hit points and its position in the level.
 */
using UnityEngine;

public class GuankaShuijing
{
    public int hp;
    public Vector3 point;

}
