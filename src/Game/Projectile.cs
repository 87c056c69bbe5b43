using UnityEngine;
using Base;

namespace Game
{
	/// <summary>
	/// A shot that flies from its shooter to finalTarget. With blast 0 only finalTarget takes the
	/// damage; with a blast every live target of that castle within blast along x of the hit does.
	/// </summary>
	public class Projectile : BaseMonoBehaviour
	{
		public float damage;
		public float blast;
		public Target parentTarget;
		public Target finalTarget;
		public UnitType unitType;
		public float speed;

		void Start()
		{
			if(parentTarget != null)
				ChangePosXY(parentTarget.transform.position);
		}

		void Update()
		{
			if(finalTarget == null)
			{
				Destroy(gameObject);
				return;
			}
			Vector2 hitPoint = finalTarget.transform.position;
			ChangePosXY(Vector2.MoveTowards(transform.position, hitPoint, speed * deltaTime));
			if(Vector2.Distance(transform.position, hitPoint) > 0)
				return;
			if(blast > 0)
			{
				foreach(Target target in LevelLogic.instance.targets)
				{
					if(target.castle == finalTarget.castle && target.health > 0 && Mathf.Abs(target.transform.position.x - hitPoint.x) <= blast)
						target.TakeDamage(damage);
				}
			}
			else
				finalTarget.TakeDamage(damage);
			Destroy(gameObject);
		}
	}
}
