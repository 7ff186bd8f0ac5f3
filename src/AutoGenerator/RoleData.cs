using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///角色信息  
	public class RoleData : RecordBase
	{
		///序号(唯一)  [C#, int, key]
		public int ID;

		///角色名  [C#, string]
		public string Name;

		///级别  [C#, int]
		public int Level;

		///星级  [C#, int]
		public int Star;

		///增加血量  [C#, int]
		public int BloodUp;

		///步枪伤害增加百分比  [C#, int]
		public int RifleUp;

		///炮弹伤害增加百分比  [C#, int]
		public int CannonUp;

		///激光伤害增加百分比  [C#, int]
		public int LaserUp;

		///死亡受击音效  [C#, string]
		public string DeadSound;

		///爆炸受击音效  [C#, string]
		public string BoomSound;

		///普通受击音效  [C#, string]
		public string HurtSound;

		/// <summary>
		/// The read order must match the exported column order. The values are ints as stored.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out ID);
			source.Read(out Name);
			source.Read(out Level);
			source.Read(out Star);
			source.Read(out BloodUp);
			source.Read(out RifleUp);
			source.Read(out CannonUp);
			source.Read(out LaserUp);
			source.Read(out DeadSound);
			source.Read(out BoomSound);
			source.Read(out HurtSound);
		}
	}
}
