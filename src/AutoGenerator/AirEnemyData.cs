using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///空军表  
	public class AirEnemyData : RecordBase
	{
		///兵种ID  [C#, AirForceType]
		public AirForceType Type;

		///单位名字  [C#, string]
		public string Name;

		///能得到的杀敌币  [C#, int]
		public int DropCoin;

		///生命值  [C#, float]
		public EncryptData<float> HP;

		///移动速度  [C#, float]
		public float MoveSpeed;

		///播放动画的速度(unity内部),根据移动速度换算  [C#, float]
		public float AnimationSpeed;

		///模型文件  [C#, string]
		public string Model;

		///伤害  [C#, float]
		public float Dph;

		///一次攻击所用时间  [C#, float]
		public float AttackInterval;

		///死亡动画时间  [C#, float]
		public float DeadTime;

		///死亡动画  [C#, string]
		public string DeadAnimation;

		///被击中概率  [C#, float]
		public float HitRate;

		///头像Icon  [C#, string]
		public string Icon;

		///说明  [C#, string]
		public string Description;

		/// <summary>
		/// The read order must match the packed column order. HP is read as a plain float and then
		/// wrapped in EncryptData.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			int tmp_Type;
			source.Read(out tmp_Type);
			Type = (AirForceType)tmp_Type;
			source.Read(out Name);
			source.Read(out DropCoin);
			float tmp_HP;
			source.Read(out tmp_HP);
			// The value is read as a raw float first because the stored form is a plain float, not
			// the wrapped type.
			HP = tmp_HP;
			source.Read(out MoveSpeed);
			source.Read(out AnimationSpeed);
			source.Read(out Model);
			source.Read(out Dph);
			source.Read(out AttackInterval);
			source.Read(out DeadTime);
			source.Read(out DeadAnimation);
			source.Read(out HitRate);
			source.Read(out Icon);
			source.Read(out Description);
		}
	}
}
