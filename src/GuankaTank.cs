/*
 * One enemy spawn group: its tank data, how many, and where.
 */
using UnityEngine;

public class GuankaTank
{
    public TankData tank;
    public int count;
    public Vector3 point;
}
