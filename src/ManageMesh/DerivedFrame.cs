/*
 * Keeps a joint angle for a hierarchy frame in radians inside bi and exposes it in degrees
 * relative to a default angle. Rotate turns that angle into a rotation about the pivot in center.
 * Limits are offsets from the default, so DefaultAngle must be set before MinAngle and MaxAngle.
 */
using System;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace ManageMesh {
	/// <summary>
	/// .X ファイルの木構造を構成する関節フレーム
	/// </summary>
	
	public class DerivedFrame: Frame {
		public int state=0;
		/// <summary>
		/// Index into PartsData.parts for a motor or accessory frame; -1 for frames that belong to
		/// no part.
		/// </summary>
		public int dataNO=-1;

		/// <summary>ボーンの情報</summary>
		public BoneInformation bi;

		/// <summary>限界角(最小角)</summary>
		public float MinAngle {
			set {
				bi.MinAngle = bi.defaultAngle + (float)(value*Math.PI / 180);
			}
		}


		/// <summary>限界角(最大角)</summary>
		public float MaxAngle {
			set {
				bi.MaxAngle = bi.defaultAngle + (float)(value*Math.PI / 180);
			}
		}
		
		/// <summary>初期回転角</summary>
		public float DefaultAngle {
			set {
				bi.defaultAngle = bi.AngleState = value*(float)Math.PI/180;
			}
		}
		
		/// <summary>現在の角度</summary>
		public float Angle {
			get {
				return (float)(((bi.AngleState-bi.defaultAngle)/Math.PI)*180);
			}
			set {
				// With default 30 and limits of ±90, setting 120 stores 150 degrees in radians,
				// which is clamped to 120 degrees absolute, so the getter then reads 90.
				bi.AngleState = (float)(value*Math.PI/180 + bi.defaultAngle);
				if(bi.AngleState > bi.MaxAngle){
					bi.AngleState = bi.MaxAngle;
				}else if(bi.AngleState < bi.MinAngle){
					bi.AngleState = bi.MinAngle;
				}
			}
		}
		
		/// <summary>現在の角度</summary>
		public float AngleState {
			get {
				return (float)(bi.AngleState*180/Math.PI);
			}
		}

		public Vector3 center = Vector3.Empty;
		/// <summary>コンストラクタ(meshのためのフレームを作る)</summary>
		public DerivedFrame() {
			// These limits are relative to whatever default bi holds at this point; myMesh sets
			// them again for every accessory frame after DefaultAngle.
			MinAngle = -90;
			MaxAngle = 90;
		}

		/// <summary>指定した軸で関節を変形させる</summary>
		/// <param name="axis">指定する軸</param>
		public void Rotate(Vector3 axis){
			Vector3 center = this.center;
			// Translating by -center, rotating and translating back turns the joint about center
			// rather than the frame origin; onlyRotationMatrix keeps the bare rotation for
			// RotationSigma.
			Matrix tmp = Matrix.Translation(-center);
			bi.onlyRotationMatrix = Matrix.RotationAxis(axis, bi.AngleState);
			tmp *= bi.onlyRotationMatrix;
			tmp *= Matrix.Translation(center);

			bi.boneRotationMatrix = tmp;
		}
	}
}
