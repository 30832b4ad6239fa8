// Stands in for the Lutify colour-grading camera effect: a plain component that the game turns on
// and off; nothing is graded here.
using UnityEngine;

public class Lutify : MonoBehaviour
{
}
