/*
 * Declares no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using Mars;

public class CassetteBombBullet : MonoBehaviour
{
}
