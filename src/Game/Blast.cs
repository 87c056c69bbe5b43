/*
 * Keeps a public parentTarget reference, and Start has an empty body.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class Blast : BaseMonoBehaviour
	{
		public Target parentTarget;

		void Start()
		{
		}
	}
}
