/*
 * Empty component; Start and Update have no body.
 */
using UnityEngine;

public class CarComponents : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
	}
}
