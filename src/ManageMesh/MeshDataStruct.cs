/*
 * Builds the frame and mesh tree while Mesh.LoadHierarchyFromFile reads an .X file. Every frame
 * becomes a DerivedFrame with identity matrices and an empty container, and is registered by name
 * in FrameHash, where myMesh later finds the frames named in the parts table. Each mesh gets a
 * DerivedMeshContainer holding materials, adjacency, textures and effect instances, with vertex
 * normals added when the file has none. Texture names found in string effect defaults also set the
 * container's meshNumber.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Samples.DirectX.UtilityToolkit;


namespace ManageMesh {
	/// <summary>
	/// .X ファイルの木構造を作る
	/// </summary>
	public class DerivedAllocHierarchy: AllocateHierarchy {
		/// <summary>
		/// Keyed by frame name; 200 is only the initial capacity.
		/// </summary>
		public Hashtable FrameHash = new Hashtable(200);
		
		/// <summary>エモーションテーブルが必要とするパーツの階層探索用フレームを作ります</summary>
		/// <param name="frmName">フレームの名前</param>
		/// <returns>Xファイルから取ってきたフレーム情報</returns>
		public override Frame CreateFrame(string frmName) {
			DerivedFrame frm = new DerivedFrame();
			frm.Name = frmName;
			frm.MeshContainer = new DerivedMeshContainer();
			/* 変形行列の初期化 */
			frm.TransformationMatrix = Matrix.Identity;
			/* ボーンの初期化 */
			frm.bi.boneID = -1;
			frm.bi.boneName = frmName;
			frm.bi.RotationSigma = Matrix.Identity;
			frm.bi.boneRotationMatrix = Matrix.Identity;
			frm.bi.combinedMatrix = Matrix.Identity;
			frm.bi.AngleState = 0;
			/* 回転だけの行列 */
			frm.bi.onlyRotationMatrix = Matrix.Identity;
			
			try{
				// A duplicate name makes Add throw; the name is written to the console and the
				// table keeps the first frame with that name, while the new frame is still
				// returned.
				FrameHash.Add(frmName, frm);
			}catch{
				Console.Write(frmName);
			}
			return frm;
		}
		
		// メッシュの数(テクスチャの使い回しのためのもの)
		private int count=0;
		public int Count {
			get {
				return count;
			}
		}
		
		/// <summary>Xファイルからメッシュを作る</summary>
		/// <param name="name">メッシュの名前</param>
		/// <param name="meshData">メッシュ本体</param>
		/// <param name="materials">テクスチャ情報</param>
		/// <param name="effectInstances">エフェクト情報</param>
		/// <param name="adjacency">隣接ポリゴンから法線を算出するための配列</param>
		/// <param name="skinInfo">皮膚情報(今回は使わないよ)</param>
		/// <returns>フレーム情報に貼り付けられるコンテナ</returns>
		public override MeshContainer CreateMeshContainer(string name,
			MeshData meshData, ExtendedMaterial[] materials,
			EffectInstance[] effectInstances, GraphicsStream adjacency,
			SkinInformation skinInfo){
			if (meshData.Mesh == null){
				throw new System.ArgumentException();
			}
			// Counted after the null-mesh check but before the vertex-format check, so a mesh
			// rejected for a zero format is still counted.
			count++;
			if (meshData.Mesh.VertexFormat == 0){
				throw new System.ArgumentException();
			}

			DerivedMeshContainer containing = new DerivedMeshContainer();
			containing.Name = name;
			int numberFaces = meshData.Mesh.NumberFaces;
			Device device = meshData.Mesh.Device;

			//法線がないとライティングが分からないので
			//ポリゴンから頂点法線を計算して
			//いる時ない場合には無理くり
			if((meshData.Mesh.VertexFormat & VertexFormats.Normal) == 0) {
				// Cloning with the Normal flag adds room for normals, the original mesh is
				// disposed, and ComputeNormals fills them from the faces so lighting has normals
				// to use.
				Mesh tempSkin = meshData.Mesh.Clone(meshData.Mesh.Options.Value,
					meshData.Mesh.VertexFormat|VertexFormats.Normal, device);
				meshData.Mesh.Dispose();
				meshData.Mesh = tempSkin;
				meshData.Mesh.ComputeNormals();
			}

			/* 使い回しのできないデータの格納 */
			containing.SetMaterials(materials);
			containing.SetAdjacency(adjacency);
		
			Texture[] meshTextures = new Texture[materials.Length];
			// Every material that names any texture gets the same media file loaded; a failed load
			// leaves that slot null, and drawSubject passes it to SetTexture as is.
			for (int i = 0; i < materials.Length; i++){
				if (materials[i].TextureFilename != null){
					try{
						string path = Utility.FindMediaFile("texture.bmp");
						meshTextures[i] = ResourceCache.GetGlobalInstance().CreateTextureFromFile(device, path);
					}catch{
					}
				}
			}
			containing.SetTextures(meshTextures);


			containing.MeshData = meshData;

			containing.SetEffectInstances(effectInstances);
			containing.SetEffectInstances(effectInstances);
			// Defaults are scanned per effect instance j, and a matched texture is stored at
			// meshTextures[j], replacing the material-based entry at that index.
			for(int j = 0; j < effectInstances.Length; j++) {
				EffectDefault[] defaults = effectInstances[j].GetDefaults();
				foreach(EffectDefault param in defaults) {
					if(param.Type == EffectDefaultType.String) {
						string paramName = param.Data.ToString();
						if(paramName.CompareTo("") != 0){
							if(paramName.IndexOf("ashi_tex.dds")>-1){
								containing.meshNumber = 0;
								// The bare file name is tried first; if that throws,
								// Utility.FindMediaFile locates the file, and a failure there is
								// not caught.
								try{
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, "ashi_tex.dds");
								}catch{
									string path = Utility.FindMediaFile("ashi_tex.dds");
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, path);
								}
							}else if(paramName.IndexOf("body_r_motor_tex.dds")>-1){
								containing.meshNumber = 1;
								try{
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, "body_r_motor_tex.dds");
								}catch{
									string path = Utility.FindMediaFile("body_r_motor_tex.dds");
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, path);
								}
							}else if(paramName.IndexOf("body_tex.dds")>-1){
								containing.meshNumber = 2;
								try{
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, "body_tex.dds");
								}catch{
									string path = Utility.FindMediaFile("body_tex.dds");
									containing.meshTextures[j] = ResourceCache.GetGlobalInstance().
										CreateTextureFromFile(device, path);
								}
							}
						}
					}
				}
			}
			return containing;
		}
	}


	/// <summary>.x ファイルの中のフレーム間に挟まれるメッシュコンテナ</summary>
	public class DerivedMeshContainer : MeshContainer {
		public Texture[] meshTextures;
		public Material[] meshMaterials;

		public BoneCombination[] boneCombinations;

		/// <summary>
		/// Set to true by myMesh for motor frames; intersectsMouseRay tests only containers with
		/// this flag.
		/// </summary>
		public bool canClick = false;
		/// <summary>
		/// 0, 1 or 2 according to which known texture name an effect default contained; stays -1
		/// when none matched.
		/// </summary>
		public int meshNumber = -1;
		
		/// <summary>
		/// メッシュ事に貼り付けるテクスチャを取り出す
		/// </summary>
		/// <returns>テクスチャ情報</returns>
		public Texture[] GetTextures() {
			return meshTextures;
		}

		/// <summary>
		/// メッシュ事に貼り付けるテクスチャをセットする
		/// </summary>
		/// <param name="textures">テクスチャ情報</param>
		public void SetTextures(Texture[] textures) {
			meshTextures = textures;
		}
	}
}
