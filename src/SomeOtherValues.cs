/*
 * Holds two public integers that can be set in the Unity inspector.
 */
using UnityEngine;
public class SomeOtherValues : MonoBehaviour
{
    public int integer;
    public int score;
}
