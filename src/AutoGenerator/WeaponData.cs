/*
 * Holds one weapon row and reads it from the shared stream in declaration order. ID, Type and
 * Quality arrive as ints cast to their enums, and Coin is wrapped in EncryptData<int>. Dph, Range
 * and Speed stay raw strings that WeaponArchiveData.ParseValue later splits into "(price,value)"
 * groups separated by ';'.
 */
using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	public class WeaponData : RecordBase
	{
		//武器ID
		public WeaponID ID;
	
		//武器类型
		public WeaponType Type;
	
		//养成级别
		public WeaponQuality Quality;
	
		//武器名称
		public string Name;
	
		//当前级别解锁所需杀敌币
		public EncryptData<int> Coin;
	
		//杀伤
		public string Dph;
	
		//范围
		public string Range;
	
		//速度
		public string Speed;
	
		//模型文件
		public string Model;
	
		//打击建筑物的Buff
		public string HitBuildEff;
	
		//打击地面的Bufff
		public string HitGroundEff;
	
		//打击敌人的Buff
		public string HitEnemyEff;
	
		//出枪音
		public string ShootSound;
	
		public override void Read(DataSerializer source)
		{
			int tmp_ID;
			source.Read(out tmp_ID);
			ID = (WeaponID)tmp_ID;
			int tmp_Type;
			source.Read(out tmp_Type);
			Type = (WeaponType)tmp_Type;
			int tmp_Quality;
			source.Read(out tmp_Quality);
			Quality = (WeaponQuality)tmp_Quality;
			source.Read(out Name);
			// Coin passes through an int local because EncryptData<int> is assigned by conversion,
			// not filled by an out argument.
			int tmp_Coin;
			source.Read(out tmp_Coin);
			Coin = tmp_Coin;
			source.Read(out Dph);
			source.Read(out Range);
			source.Read(out Speed);
			source.Read(out Model);
			source.Read(out HitBuildEff);
			source.Read(out HitGroundEff);
			source.Read(out HitEnemyEff);
			source.Read(out ShootSound);
		}
	}
}
