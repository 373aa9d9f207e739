/*
 * Marks a GameObject as a room and keeps its room type.
 */
using UnityEngine;

public class roomScript : MonoBehaviour
{
    public gameController.roomType typeOfRoom;
}
