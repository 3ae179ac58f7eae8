/*
 * Names six axis directions, each followed by its reversed counterpart.
 */
using UnityEngine;

namespace MelroNex
{
	public enum AxisEnum
	{
		x,
		xReverse,
		y,
		yReverse,
		z,
		zReverse
	}
}
