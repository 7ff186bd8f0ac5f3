using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///关卡协议  
	public class SceneCfgData : RecordBase
	{
		///章节  [C#, int, key]
		public int Chapter;

		///关卡  [C#, int, key]
		public int Level;

		///关卡名字  [C#, string]
		public string Name;

		///场景文件名  [C#, string]
		public string SceneName;

		///Icon  [C#, string]
		public string Icon;

		///普通兵出现配比  [C#, string]
		public string CommonEnemy;

		///空军出现配比  [C#, string]
		public string AirEnemy;

		///前五敌人ID  [C#, SoldierID]
		public SoldierID First5Enemy;

		///敌军出现的先后顺序  [C#, string]
		public string CommonEnemyOrder;

		///动物配比  [C#, string]
		public string DynamicObj;

		///玩家血量  [C#, float]
		public EncryptData<float> PlayerHp;

		///关卡描述  [C#, string]
		public string Description;

		///能获得的杀敌币  [C#, int]
		public int DropCoin;

		///特殊英雄登场[C#, string]
		public string SpecialEnemy;

		///军犬(汉堡)咬人的伤害[C#, float]
		public float DogAttack;

		///军犬咬人的增加范围[C#, float]
		public float DogSize;

		/// <summary>
		/// Chapter and Level together form the key. PlayerHp is read as a float and then wrapped in
		/// EncryptData.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out Chapter);
			source.Read(out Level);
			source.Read(out Name);
			source.Read(out SceneName);
			source.Read(out Icon);
			source.Read(out CommonEnemy);
			source.Read(out AirEnemy);
			// The enum is stored as an int and cast without range checking.
			int tmp_First5Enemy;
			source.Read(out tmp_First5Enemy);
			First5Enemy = (SoldierID)tmp_First5Enemy;
			source.Read(out CommonEnemyOrder);
			source.Read(out DynamicObj);
			float tmp_PlayerHp;
			source.Read(out tmp_PlayerHp);
			PlayerHp = tmp_PlayerHp;
			source.Read(out Description);
			source.Read(out DropCoin);
			source.Read(out SpecialEnemy);
			source.Read(out DogAttack);
			source.Read(out DogSize);
		}
	}
}
