/*
 * Declares an empty MarsBehaviour subclass that adds no fields or behavior.
 */
using UnityEngine;

public class AnimElement : MarsBehaviour 
{	
}
