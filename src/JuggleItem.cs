/*
 * Empty component class; it defines no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

public class JuggleItem : MonoBehaviour
{

}
