/*
 * Reads the parts table that pairs each jointed part with a motor frame and an accessory frame of
 * the model, a rotation axis, a channel number CH and angle limits. Lines are split on spaces and
 * tabs; blank and # lines are dropped, % lines go to readOption, and the rest are parsed in file
 * order into parts and the three angle arrays. Frame references and the channel map taiou are
 * filled in later by myMesh.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;


namespace ManageMesh {
	/// <summary>
	/// パーツの情報を持つクラス
	/// </summary>
	public class PartsData {
		//エモーションテーブルファイル・ポーズファイルの名前
		//Xファイルのデータ読み込み用
		public string xfile;

		/// <summary>
		/// ロドニーの床用情報
		/// </summary>
		public struct Root {
			/// <summary>床の基準となるフレーム名</summary>
			public string rootname;
			/// <summary>床の基準となるフレーム</summary>
			public DerivedFrame rootFrame;
			/// <summary>床に置くときの初期高さ</summary>
			public Vector3 StartFloor;
		}
		
		/// <summary>床用情報</summary>
		public Root[] root;

		/// <summary>2つの隣接するフレームを持つパーツ情報</summary>
		public struct part {
			/// <summary>モーターフレーム名</summary>
			public string name;
			/// <summary>ファイル中の名前の情報</summary>
			public string motorname;
			/// <summary>アクセサリ（腕とか脚とか）フレーム名</summary>
			public string accesname;
			/// <summary>モータフレーム</summary>
			public DerivedFrame motor;
			/// <summary>アクセサリフレーム</summary>
			public DerivedFrame acces;
			/// <summary>回転の軸</summary>
			public Vector3 axis;
			/// <summary>割り当たってる番号</summary>
			public int CH;
			/// <summary>連動するパーツの名前</summary>
			public string relationPartsName;
			/// <summary>
			/// Every part starts at -1 here.
			/// </summary>
			public int relationPartsNo;
		}

		/// <summary>パーツ情報</summary>
		public part[] parts;
		/// <summary>パーツの数</summary>
		public int count;

		/// <summary>パーツの開始角(1.57=90度 -1.57=-90度 中のものは弧度法)</summary>
		public int[] defaultAngle;
		/// <summary>パーツの限界角(度、開始角から)</summary>
		public int[] minAngle;
		public int[] maxAngle;
		/// <summary>割り当たるパーツ情報(i番目の割り当てられているパーツの番号)</summary>
		public int[] taiou;

		/// <summary>
		/// パーツ表を読み込む。#で始まる行はコメント、%で始まる行はオプション、
		/// ほかは1行1パーツ: 名前 モーターフレーム アクセサリフレーム 軸X 軸Y 軸Z CH 開始角 最小角 最大角
		/// </summary>
		/// <param name="filename">パーツ表のファイル名</param>
		public PartsData(string filename){
			ArrayList lines = new ArrayList();
			using(StreamReader sr = new StreamReader(filename)){
				string line;
				while((line = sr.ReadLine()) != null){
					string[] item = line.Split(new char[]{' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
					if(item.Length == 0 || item[0].StartsWith("#")){
						continue;
					}
					if(item[0].StartsWith("%")){
						readOption(item);
					}else{
						lines.Add(item);
					}
				}
			}
			count = lines.Count;
			parts = new part[count];
			defaultAngle = new int[count];
			minAngle = new int[count];
			maxAngle = new int[count];
			for(int i=0; i<count; i++){
				string[] item = (string[])lines[i];
				// Example: "arm m_arm a_arm 0 0 1 3 0 -45 45" gives axis (0,0,1), CH 3, default 0,
				// limits -45 and 45; a line with fewer than ten fields throws
				// IndexOutOfRangeException.
				parts[i].name = item[0];
				parts[i].motorname = item[1];
				parts[i].accesname = item[2];
				// Axis components use the invariant culture so "0.5" parses the same under any
				// locale; the integer fields use the current culture.
				parts[i].axis = new Vector3(float.Parse(item[3], CultureInfo.InvariantCulture),
					float.Parse(item[4], CultureInfo.InvariantCulture), float.Parse(item[5], CultureInfo.InvariantCulture));
				parts[i].CH = int.Parse(item[6]);
				parts[i].relationPartsNo = -1;
				defaultAngle[i] = int.Parse(item[7]);
				minAngle[i] = int.Parse(item[8]);
				maxAngle[i] = int.Parse(item[9]);
			}
		}

		/// <summary>オプション行を読み込む</summary>
		/// <param name="data">生配列の情報</param>
		protected virtual void readOption(string[] data){

			if(data[0].Equals("%root")){
				// Each name after the keyword becomes one Root entry; a later %root line replaces
				// an earlier one, and with none root stays null.
				root = new Root[data.Length-1];
				for(int i=1; i<data.Length; i++){
					root[i-1].rootname = data[i];
				}
			}
		}

		private enum DataType{
			normal,
			root,
		}
	}
}
