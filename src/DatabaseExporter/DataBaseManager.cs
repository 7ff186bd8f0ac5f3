/*
 * Loads every exported table once from a single binary resource and keeps the rows in public lists
 * for the rest of the game to search. The lazily created singleton calls LoadTablesFromFile from
 * its constructor. That method reads nine tables back to back from one DataSerializer, each as a
 * short row count followed by that many records whose Read methods consume their own fields, so
 * the stream position carries from each table into the next.
 */
using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace DatabaseExporter
{
    public class DataBaseManager
    {
        protected static DataBaseManager _inst = null;
        public static DataBaseManager Instance
        {
            // Created on first access; the constructor loads all tables, so the first caller pays
            // for the whole read.
            get { return _inst ?? (_inst = new DataBaseManager()); }
        }

        /// <summary>
        /// Path under a Resources folder, without file extension, as Resources.Load expects.
        /// </summary>
        public const string DataFileSavePath = "Data/TableData";
        private bool DatabaseLoaded;

        public List<WeaponData> WeaponDataRecords = new List<WeaponData>();
		public List<CommonEnemyData> CommonEnemyDataRecords = new List<CommonEnemyData>();
		public List<AirEnemyData> AirEnemyDataRecords = new List<AirEnemyData>();
		public List<SceneCfgData> SceneCfgDataRecords = new List<SceneCfgData>();
		public List<TutorialData> TutorialDataRecords = new List<TutorialData>();
		public List<RoleData> RoleDataRecords = new List<RoleData>();
		public List<TrailerData> TrailerDataRecords = new List<TrailerData>();
		public List<AchieveData> AchieveDataRecords = new List<AchieveData>();
		public List<FakeNameData> FakeNameDataRecords = new List<FakeNameData>();

        private DataBaseManager()
        {
            LoadTablesFromFile();
        }

        public void LoadTablesFromFile()
        {
            if (DatabaseLoaded)
            {
                return;
            }
            // The flag is set before reading, so a second call, or one after a read that threw
            // part-way, returns at once without reloading.
            DatabaseLoaded = true;
            DataSerializer source = new DataSerializer();
            TextAsset file = Resources.Load(DataFileSavePath, typeof(TextAsset)) as TextAsset;
            source.Data = file.bytes;
            // Each table starts with a 16-bit row count; a count of 0 or below leaves its list
            // empty.
            short size = 0;
            
            source.Read(out size);
            // The tables must be read in this exact order, Weapon first and FakeName last,
            // matching the order they were written; swapping two blocks misreads everything after
            // them.
            WeaponDataRecords.Clear();
            for (int i = 0; i < size; i++)
            {
                WeaponData tmp_Data = new WeaponData();
                tmp_Data.Read(source);
                WeaponDataRecords.Add(tmp_Data);
            }

			short size1 = 0;
			source.Read(out size1);
			CommonEnemyDataRecords.Clear();
			for (int i = 0; i < size1; i++)
			{
				CommonEnemyData tmp_Data = new CommonEnemyData();
				tmp_Data.Read(source);
				CommonEnemyDataRecords.Add(tmp_Data);
			}

			short size2 = 0;
			source.Read(out size2);
			AirEnemyDataRecords.Clear();
			for (int i = 0; i < size2; i++)
			{
				AirEnemyData tmp_Data = new AirEnemyData();
				tmp_Data.Read(source);
				AirEnemyDataRecords.Add(tmp_Data);
			}

			short size3 = 0;
			source.Read(out size3);
			SceneCfgDataRecords.Clear();
			for (int i = 0; i < size3; i++)
			{
				SceneCfgData tmp_Data = new SceneCfgData();
				tmp_Data.Read(source);
				SceneCfgDataRecords.Add(tmp_Data);
			}

			short size4 = 0;
			source.Read(out size4);
			TutorialDataRecords.Clear();
			for (int i = 0; i < size4; i++)
			{
				TutorialData tmp_Data = new TutorialData();
				tmp_Data.Read(source);
				TutorialDataRecords.Add(tmp_Data);
			}

			short size5 = 0;
			source.Read(out size5);
			RoleDataRecords.Clear();
			for (int i = 0; i < size5; i++)
			{
				RoleData tmp_Data = new RoleData();
				tmp_Data.Read(source);
				RoleDataRecords.Add(tmp_Data);
			}

			short size6 = 0;
			source.Read(out size6);
			TrailerDataRecords.Clear();
			for (int i = 0; i < size6; i++)
			{
				TrailerData tmp_Data = new TrailerData();
				tmp_Data.Read(source);
				TrailerDataRecords.Add(tmp_Data);
			}

			short size7 = 0;
			source.Read(out size7);
			AchieveDataRecords.Clear();
			for (int i = 0; i < size7; i++)
			{
				AchieveData tmp_Data = new AchieveData();
				tmp_Data.Read(source);
				AchieveDataRecords.Add(tmp_Data);
			}

			short size8 = 0;
			source.Read(out size8);
			FakeNameDataRecords.Clear();
			for (int i = 0; i < size8; i++)
			{
				FakeNameData tmp_Data = new FakeNameData();
				tmp_Data.Read(source);
				FakeNameDataRecords.Add(tmp_Data);
			}
        }
    }
}
