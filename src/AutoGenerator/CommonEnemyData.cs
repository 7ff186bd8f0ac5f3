/*
 * Holds one row of the common-enemy table and fills it from the shared DataSerializer stream,
 * which DataBaseManager advances record by record. Read consumes the fields strictly in
 * declaration order. It casts the two integer codes to SoldierID and SoldierType. Damage, HP and
 * three animation values are read as plain floats and then wrapped in EncryptData.
 */
using System;
using DatabaseExporter;
using DatabaseExporter.Core.Base;
using Util;

namespace AutoGenerator
{
	public class CommonEnemyData : RecordBase
	{
		//敌人ID
		public SoldierID ID;
	
		//兵种类型
		public SoldierType Type;
	
		//兵种名称
		public string Name;
	
		//移动速度
		public float MoveSpeed;
	
		//伤害
		public EncryptData<float> Dph;
	
		//激光死亡特效
		public string LaserDeathEff;
	
		//炮弹死亡效果
		public string CannonDeathEff;
	
		//攻击动作播放时间
		public float Duration_Attack;
	
		//生命值
		public EncryptData<float> HP;
	
		//被击中概率
		public float HitRate;
	
		//模型文件
		public string Model;
	
		//瞄准动作播放时间
		public EncryptData<float> Duration_Ready;
	
		//瞄准动画播放速度
		public EncryptData<float> AnimationSpeed_Ready;
	
		//攻击动作速度
		public EncryptData<float> AnimationSpeed_Attack;
	
		//奔跑动作播放速度
		public float AnimationSpeed_Run;
	
		//死亡动画播放时间
		public float Duration_Die;
	
		//死亡动画播放速度
		public float AnimationSpeed_Die;
	
		//枪声1
		public string ShootSound;
	
		//枪声2
		public string ShootSound2;
	
		//枪声3
		public string ShootSound3;
	
		//枪杀声
		public string RifleDeadSound;
	
		//能获得的杀敌币
		public int DropCoin;
	
		/// <summary>
		/// The read order must match the exported column order exactly; one value read out of place
		/// shifts every later field and every later record in the stream.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			int tmp_ID;
			source.Read(out tmp_ID);
			ID = (SoldierID)tmp_ID;
			int tmp_Type;
			source.Read(out tmp_Type);
			Type = (SoldierType)tmp_Type;
			source.Read(out Name);
			source.Read(out MoveSpeed);
			// Read into a float first because EncryptData<float> is filled through its implicit
			// conversion from float, not through an out argument.
			float tmp_Dph;
			source.Read(out tmp_Dph);
			Dph = tmp_Dph;
			source.Read(out LaserDeathEff);
			source.Read(out CannonDeathEff);
			source.Read(out Duration_Attack);
			float tmp_HP;
			source.Read(out tmp_HP);
			HP = tmp_HP;
			source.Read(out HitRate);
			source.Read(out Model);
			float tmp_Duration_Ready;
			source.Read(out tmp_Duration_Ready);
			Duration_Ready = tmp_Duration_Ready;
			float tmp_AnimationSpeed_Ready;
			source.Read(out tmp_AnimationSpeed_Ready);
			AnimationSpeed_Ready = tmp_AnimationSpeed_Ready;
			float tmp_AnimationSpeed_Attack;
			source.Read(out tmp_AnimationSpeed_Attack);
			AnimationSpeed_Attack = tmp_AnimationSpeed_Attack;
			source.Read(out AnimationSpeed_Run);
			source.Read(out Duration_Die);
			source.Read(out AnimationSpeed_Die);
			source.Read(out ShootSound);
			source.Read(out ShootSound2);
			source.Read(out ShootSound3);
			source.Read(out RifleDeadSound);
			source.Read(out DropCoin);
		}
	}
}
