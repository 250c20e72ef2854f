/*
 * Loads a jointed model from an .X file plus a parts table with the same base name, renders it
 * with per-part joint angles, and lets the user pick a part with a mouse ray. The constructor
 * resolves part frames through the allocator's name table, computes rest-pose matrices, pivots and
 * floor reference points, and fills the 24-entry channel map. Each Render walks the frame tree,
 * rebuilding joint rotations from current angles and storing combined and rotation-only matrices
 * per frame; picking, floor fitting and RootMat reuse those stored matrices. Angles enter through
 * setAngle, setAngleDelta, setPose and UpdateAngle, all via DerivedFrame.Angle so limits are
 * enforced.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ManageMesh
{
	/// <summary>
	/// ロドニーをDxに表示するためのクラス
	/// </summary>
	public class myMesh
	{

		/// <summary>中心座標</summary>
		protected Vector3 center;
		public Vector3 Center {
			get {
				return center;
			}
		}

		/// <summary>半径</summary>
		protected float objectRadius;
		public float Radius {
			get {
				return  objectRadius;
			}
		}

		Frame rootFrame;
		MatrixStack matrixStack;
		/// <summary>
		/// Accumulates only the joint rotations along the current path of the walk, giving each
		/// frame's RotationSigma.
		/// </summary>
		MatrixStack JointRotation;
		
		Matrix baseWorld;
		Matrix projectionCamera;
		Matrix multiplyMat;
		Matrix cameraView;
		Matrix cameraWorld;
		Vector3 mouseRay;
		Vector3 mousePos;
		/// <summary>
		/// Nearest hit distance in the current pick pass; -1 means no hit yet.
		/// </summary>
		float dist;
		//今マウスカーソルがどの関節の上？を判定する
		Vector3 mouse;
		/// <summary>
		/// Part index of the nearest hit; it is not reset before a pick, so a pass with no hit
		/// leaves the previous value.
		/// </summary>
		int intersectPartsNo;
		int selectParts;
	
		/// <summary>表示に必要なパーツの情報</summary>
		public PartsData data;

		protected Lorvitia.Pose pose;
		public Lorvitia.Pose Pose {
			get {
				return pose;
			}
		}
		
		/// <summary>
		/// Index into data.root choosing which frame is held on the floor; -1 renders with no floor
		/// and no fitting.
		/// </summary>
		int rootNum = 0;
		/// <summary>選択されるのが床か腹部か</summary>
		public int Root {
			set {
				rootNum = value;
			}
		}

		/// <summary>床のグラフィックオブジェクト</summary>
		VertexBuffer floor;
		//重力
		Vector3 gravity;
		//前
		Vector3 front;
		
		Material Normal, Select;

		Matrix fitToFloor;
		/// <summary>
		/// Both are set in Render and reused by intersectsMouseRay, so picking uses the model
		/// transform of the latest render.
		/// </summary>
		Matrix rotatForFloor;
		
		/// <summary>
		/// Xファイルとパーツ表(Xファイルの拡張子をtxtにしたもの)からロドニーを作ります
		/// </summary>
		/// <param name="device">使うデバイス</param>
		/// <param name="filename">Xファイルの名前</param>
		public myMesh(Device device, string filename){
			matrixStack = new MatrixStack();
			JointRotation = new MatrixStack();

			DerivedAllocHierarchy alloc = new DerivedAllocHierarchy();
			// The allocator collects every frame by name while loading, which lets parts be found
			// by the names in the table.
			rootFrame = Mesh.LoadHierarchyFromFile(filename, MeshFlags.Managed, device, alloc, null).FrameHierarchy;
			// The parts table path is the .X path with its extension changed to .txt.
			data = new PartsData(System.IO.Path.ChangeExtension(filename, ".txt"));
			data.xfile = filename;

			// Maps channels 0-23 to a part index, -1 meaning no part; a CH outside that range
			// makes the loop below throw.
			data.taiou = new int[24];
			for(int i=0; i<24; i++){
				data.taiou[i] = -1;
			}
			for(int i=0; i<data.count; i++){
				// Hashtable returns null for an unknown name, so a misspelt frame name fails with
				// a null reference a few lines below.
				data.parts[i].motor = (DerivedFrame)alloc.FrameHash[data.parts[i].motorname];
				data.parts[i].acces = (DerivedFrame)alloc.FrameHash[data.parts[i].accesname];
				data.parts[i].motor.dataNO = i;
				data.parts[i].acces.dataNO = i;
				// 限界角は開始角からなので開始角が先
				data.parts[i].acces.DefaultAngle = data.defaultAngle[i];
				data.parts[i].acces.MinAngle = data.minAngle[i];
				data.parts[i].acces.MaxAngle = data.maxAngle[i];
				(data.parts[i].motor.MeshContainer as DerivedMeshContainer).canClick = true;
				data.taiou[data.parts[i].CH] = i;
			}

			// Rest-pose combined matrices must exist before setCenters and the floor reference
			// points, which both read bi.combinedMatrix.
			makeBoneInfomation(rootFrame as DerivedFrame);
			setCenters();
			// Center と Radius はルートフレームのメッシュ(胴体)のもの
			getMeshCenter(rootFrame as DerivedFrame);

			// 開始姿勢での床の基準フレームの位置
			for(int i=0; i<data.root.Length; i++){
				// StartFloor is the rest-pose translation row of the root frame; Render later
				// shifts the model so this frame returns to it.
				data.root[i].rootFrame = (DerivedFrame)alloc.FrameHash[data.root[i].rootname];
				Matrix cm = data.root[i].rootFrame.bi.combinedMatrix;
				data.root[i].StartFloor = new Vector3(cm.M41, cm.M42, cm.M43);
			}

			selectParts = -1;
			// Normal is white and Select red; drawSubject picks between them from the frame's
			// state.
			Normal.Diffuse = Normal.Ambient = Color.White;
			Select.Diffuse = Select.Ambient = Color.Red;
		}

		/// <summary>床の座標を作ります</summary>
		/// <param name="device">使うデバイス</param>
		public void MakeFloor(Device device){
			// Six vertices make two triangles; a Pool.Default buffer is lost on device reset, so
			// the Created handler rewrites the vertices when it is recreated, and the direct call
			// does the first fill.
			floor = new VertexBuffer(typeof(Microsoft.DirectX.Direct3D.CustomVertex.PositionColored), 6, device, 0,
				CustomVertex.PositionColored.Format, Pool.Default);

			floor.Created += new System.EventHandler(this.OnCreateVertexBuffer);
			this.OnCreateVertexBuffer(floor, null);
		}

		public int SelectedAngle{
			get {
				// Degrees from the default angle, rounded by CastToInt; 0 when nothing is
				// selected.
				if(selectParts>-1){
					return CastToInt(data.parts[selectParts].acces.Angle);
				}
				return 0;
			}
			set {
				if(selectParts>-1){
					setAngle(selectParts, value);
				}
			}
		}

		public int SelectedNumber{
			get {
				return selectParts;
			}
		}

		public string SelectedName{
			get {
				if(selectParts!=-1)
					return data.parts[selectParts].name;
				return "";
			}
		}

		/// <summary>床の色を設定します</summary>
		public void OnCreateVertexBuffer(object sender, EventArgs e){
			VertexBuffer vb = (VertexBuffer)sender;
			CustomVertex.PositionColored[] verts = (CustomVertex.PositionColored[]) vb.Lock( 0, 0 );

			// A 2000 by 2000 square at height -1 split along one diagonal into triangles 0-1-2 and
			// 3-4-5.
			verts[ 0].X=  1000; verts[ 0].Y=  -1; verts[ 0].Z= 1000; verts[ 0].Color = Color.Green.ToArgb();
			verts[ 1].X=  1000; verts[ 1].Y=  -1; verts[ 1].Z=-1000; verts[ 1].Color = Color.LightGreen.ToArgb();
			verts[ 2].X= -1000; verts[ 2].Y=  -1; verts[ 2].Z=-1000; verts[ 2].Color = Color.Green.ToArgb();
			verts[ 3].X=  1000; verts[ 3].Y=  -1; verts[ 3].Z= 1000; verts[ 3].Color = Color.Green.ToArgb();
			verts[ 4].X= -1000; verts[ 4].Y=  -1; verts[ 4].Z=-1000; verts[ 4].Color = Color.Green.ToArgb();
			verts[ 5].X= -1000; verts[ 5].Y=  -1; verts[ 5].Z= 1000; verts[ 5].Color = Color.DarkGreen.ToArgb();

			vb.Unlock();
		}

		/// <summary>
		/// ボーンの情報にボーンで組んだメッシュの最終形態に
		/// 関わる情報を組み込みます
		/// </summary>
		/// <param name="fr">パーツデータ</param>
		protected void makeBoneInfomation(DerivedFrame fr){
			// Depth-first walk: children are visited while this frame's transform is still pushed
			// and siblings after it is popped, so each combinedMatrix is the local transform times
			// the parent's.
			DerivedFrame PutPreFrame = fr;
			
			matrixStack.Push();
			matrixStack.MultiplyMatrixLocal(fr.TransformationMatrix);
			fr.bi.combinedMatrix = matrixStack.Top;
			
			if(fr.FrameFirstChild!=null){
				fr = fr.FrameFirstChild as DerivedFrame;
				makeBoneInfomation(fr);
			}
			
			matrixStack.Pop();
			fr = PutPreFrame;
			
			if(fr.FrameSibling!=null){
				fr = fr.FrameSibling as DerivedFrame;
				makeBoneInfomation(fr);
			}
		}
		
		private void setCenters(){
			for(int i=0; i<data.count; i++){
				// Each accessory frame's pivot is the bounding-sphere center of its motor mesh.
				// getMeshCenter also overwrites center and objectRadius, so Center and Radius
				// describe the last part that has a mesh until the constructor sets them from the root frame.
				data.parts[i].acces.center = getMeshCenter(data.parts[i].motor);
			}
		}
		
		/// <summary>
		/// グラフィックオブジェクトを開放する
		/// </summary>
		public void Dispose()
		{
			if (floor != null) { 
				floor.Dispose();
				floor = null;
			}
		}

		/// <summary>
		/// 何もしません
		/// </summary>
		/// <param name="elapsedTime">測定時間</param>
		public void Move(float elapsedTime)
		{
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="device">使用デバイス</param>
		/// <param name="camera">カメラ</param>
		public void Render(Device device, MyCamera.myCamera camera){
			cameraView = camera.ViewMatrix;
			baseWorld = camera.WorldMatrix;
			cameraWorld = camera.WorldMatrix;
			projectionCamera = camera.ProjectionMatrix;

			device.Transform.View = cameraView;
			device.Transform.Projection = projectionCamera;
			
			// RootMat reads RotationSigma stored by the previous OnRender pass; since that matrix
			// is a product of rotations, its transpose undoes the root frame's accumulated joint
			// rotation.
			rotatForFloor = RootMat;
			if(rootNum!=-1){
				device.RenderState.CullMode = Cull.CounterClockwise;

				// getFrameCenter gives where the root frame sits after that counter-rotation;
				// translating by StartFloor minus it puts the frame back at its rest position.
				fitToFloor =  Matrix.Translation(data.root[rootNum].StartFloor - getFrameCenter(data.root[rootNum].rootFrame)); 
				// The floor is drawn before the model transform is folded into the view, so only
				// the camera view moves it.
				RenderFloor(device);
			}else{
				fitToFloor = Matrix.Identity;
			}
			device.RenderState.CullMode = Cull.CounterClockwise;

			multiplyMat = Matrix.Identity;
			
			// Folding the model transform into the view lets each mesh use its plain
			// combinedMatrix as world matrix.
			device.Transform.View = rotatForFloor * baseWorld * fitToFloor * cameraView;
			OnRender(device, rootFrame, null);
			// Resets the stack top to identity for the next pass.
			matrixStack.LoadIdentity();
		}

		/// <summary>
		/// Only resets mouse, baseWorld and multiplyMat; nothing is drawn.
		/// </summary>
		public void Render(Device device, Matrix view){
			mouse = Vector3.Empty;
			baseWorld = Matrix.Identity;
			multiplyMat = view;
		}


		/// <summary>
		/// 階層を辿って表示する
		/// </summary>
		/// <param name="frame">階層を辿った先のボーンのフレームデータ</param>
		/// <param name="parent">親</param>
		public void OnRender(Device device, Frame frame, Frame parent){
			Frame FramePrev = frame;
			DerivedFrame bone = (DerivedFrame)frame;

			// A frame without a mesh container that belongs to a part acts as a joint:
			// setFrameAngle rebuilds that part's accessory rotation, and this frame's
			// boneRotationMatrix is applied before its own transform.
			if(bone.MeshContainer==null && bone.dataNO!=-1){
				setFrameAngle(bone.dataNO);
				matrixStack.Push();
				matrixStack.MultiplyMatrixLocal(bone.bi.boneRotationMatrix*bone.TransformationMatrix);
			}else{
				matrixStack.Push();
				matrixStack.MultiplyMatrixLocal(bone.TransformationMatrix);
			}
			JointRotation.Push();
			JointRotation.MultiplyMatrixLocal(bone.bi.onlyRotationMatrix);

			// drawSubject reads bi.combinedMatrix before the next line updates it, so a mesh is
			// drawn with the matrix stored on the previous pass or by makeBoneInfomation.
			if(bone.MeshContainer!=null)
				drawSubject(device, bone);
			bone.bi.combinedMatrix = matrixStack.Top;
			bone.bi.RotationSigma = JointRotation.Top;
			
			if(bone.FrameFirstChild!=null){
				frame = bone.FrameFirstChild;
				OnRender(device, frame, bone);
			}

			frame = FramePrev;
			// Popping both stacks before the siblings keeps a sibling from inheriting this frame's
			// transform.
			matrixStack.Pop();
			JointRotation.Pop();
			
			if(bone.FrameSibling!=null){
				frame = bone.FrameSibling;
				OnRender(device, frame, parent);
			}
		}
		
		/// <summary>
		/// 実体を表示する
		/// </summary>
		/// <param name="device">使用デバイス</param>
		/// <param name="frame">表示に必要なLBITデータ</param>
		public void drawSubject(Device device, Frame frame){
			DerivedMeshContainer containing = frame.MeshContainer as DerivedMeshContainer;

			// One draw per material subset; state 0 uses the white material, 1 the red one, and
			// any other value leaves the device material as it was.
			for (int k=0; k<containing.GetMaterials().Length; k++){
				if((frame as DerivedFrame).state == 0){
					device.Material = Normal;
					device.SetTexture(0, containing.meshTextures[k]);
				}else if((frame as DerivedFrame).state == 1){
					device.Material = Select;
					device.SetTexture(0, containing.meshTextures[k]);
				}
				device.Transform.World = (frame as DerivedFrame).bi.combinedMatrix;
				containing.MeshData.Mesh.DrawSubset(k);
			}
		}

		Matrix RootMat {
			get {
				if(rootNum==-1){
					return Matrix.Identity;
				}else{
					Matrix mat = data.root[rootNum].rootFrame.bi.RotationSigma;
					return Matrix.TransposeMatrix(mat);
				}
			}
		}

		/// <summary>
		/// 床を表示
		/// </summary>
		/// <param name="device">使用デバイス</param>
		private void RenderFloor(Device device){
			device.Transform.World = baseWorld; 
			// Lighting is off so the vertex colours show, and the previous vertex format is
			// restored afterwards for the meshes.
			device.RenderState.Lighting = false;
			device.SetTexture(0, null);
	
			device.SetStreamSource(0, floor, 0);
			VertexFormats tmp = device.VertexFormat;
			device.VertexFormat = CustomVertex.PositionColored.Format;
			device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
			
			device.RenderState.Lighting = true;
			device.VertexFormat = tmp;
		}
		
		/// <summary>現在の関節の目標地点を動かす</summary>
		/// <param name="angle">動かす角度</param>
		public void setAngleDelta(float angle){
			if(selectParts>=0){
				setAngleDelta(selectParts, angle);
			}
		}
		
		/// <summary>指定した関節の指定情報を更新する</summary>
		/// <param name="target">目標の関節</param>
		/// <param name="angle">角度の増減分</param>
		protected void setAngleDelta(int target, float angle){
			DerivedFrame fr = data.parts[target].acces;
			// Goes through the Angle setter, so the sum is clamped to the part's limits.
			fr.Angle += angle;
		}

		/// <summary>指定した関節の指定情報を更新する</summary>
		/// <param name="target">目標の関節</param>
		/// <param name="angle">角度</param>
		public void setAngle(int target, float angle){
			DerivedFrame fr = data.parts[target].acces;
			fr.Angle = angle;
		}

		/// <summary>フレームの変形情報を設定する</summary>
		/// <param name="target">目標の関節</param>
		protected void setFrameAngle(int target){
			DerivedFrame fr = data.parts[target].acces;
			Vector3 axis = data.parts[target].axis;
			fr.Rotate(axis);
		}

		/// <summary>メッシュの中心座標を得る</summary>
		/// <param name="frame">メッシュの情報を持つフレーム</param>
		/// <returns>中心座標</returns>
		protected Vector3 getMeshCenter(DerivedFrame frame){
			if(frame.MeshContainer!=null){
				Mesh mesh = frame.MeshContainer.MeshData.Mesh;

				VertexBuffer vb = mesh.VertexBuffer;
				GraphicsStream gs = null;
				try{
					gs = vb.Lock(0, 0, LockFlags.None);
					// The sphere is found in mesh space; this also overwrites the center and
					// objectRadius fields behind Center and Radius.
					objectRadius = Geometry.ComputeBoundingSphere(gs, mesh.NumberVertices, mesh.VertexFormat, out center);
					vb.Unlock();
				}finally{
					if(vb!=null)vb.Dispose();
				}
				// TransformNormal applies only the upper 3x3 part, so the translation row is added
				// by hand below to give the center in model space.
				center.TransformNormal(frame.bi.combinedMatrix);
				center.X += frame.bi.combinedMatrix.M41;
				center.Y += frame.bi.combinedMatrix.M42;
				center.Z += frame.bi.combinedMatrix.M43;
				return center;
			}
			return Vector3.Empty;
		}
		
		/// <summary>浮きを調整する時の参照</summary>
		/// <param name="frame">フレーム</param>
		/// <returns>パーツの中心座標</returns>
		private Vector3 getFrameCenter(DerivedFrame frame){
			Vector3 center = Vector3.Empty;
			Matrix cm = frame.bi.combinedMatrix;
			center.X = cm.M41;
			center.Y = cm.M42;
			center.Z = cm.M43;

			// The frame's stored translation is turned by rotatForFloor, the same counter-rotation
			// Render applies to the model.
			center.TransformNormal(rotatForFloor);

			return center;
		}
		
		/// <summary>
		/// マウスレイの衝突関数を叩き
		/// 当たりがあったら選択状態のビットを1に設定する
		/// </summary>
		/// <param name="mousePos">マウス座標</param>
		/// <param name="mouseRay">世界座標系に変換したマウスレイ</param>
		/// <returns>1: 選択されるパーツが切り替わった 0: 切り替わっていない</returns>
		public int JointSelect(Vector3 mousePos, Vector3 mouseRay){
			dist = -1;
			
			int tmp = selectParts;
			this.mousePos = mousePos;
			this.mouseRay = mouseRay;
			intersectsMouseRay(rootFrame);
			// Returns 0 when the nearest hit, or the remembered one if nothing was hit, is already
			// the selected part.
			if(tmp==intersectPartsNo){
				return 0;
			}else{
				selectParts = intersectPartsNo;
				SelectParts(intersectPartsNo);
				return 1;
			}
		}

		public bool JoitFree(Vector3 mousePos, Vector3 mouseRay){
			// Runs the same hit test, updating the hit fields but not the selection, and always
			// returns true.
			dist = -1;
			this.mousePos = mousePos;
			this.mouseRay = mouseRay;
			intersectsMouseRay(rootFrame);
			return true;
		}
		
		/// <summary>
		/// マウスレイと親のフレームとの当たり判定処理
		/// </summary>
		/// <param name="fr">調査するメッシュフレーム</param>
		protected void intersectsMouseRay(Frame fr){
			Frame localFrame = fr;
			
			if(fr.MeshContainer!=null && (fr.MeshContainer as DerivedMeshContainer).canClick){
				Vector3 intRay = mouseRay;
				Vector3 intPos = mousePos;
				IntersectInformation pointInfo;
				// Inverting the model transform used in Render maps the ray into the mesh's own
				// space for Mesh.Intersect; the direction takes no translation while the origin
				// does.
				Matrix tmp = (fr as DerivedFrame).bi.combinedMatrix * rotatForFloor * fitToFloor;
				tmp = Matrix.Invert(tmp);
				intRay.TransformNormal(tmp);
				intPos.TransformNormal(tmp);
				intPos.X += tmp.M41;
				intPos.Y += tmp.M42;
				intPos.Z += tmp.M43;
				
				// An all-zero mouse position skips the test.
				if(mousePos!=Vector3.Empty){
					Mesh mesh = fr.MeshContainer.MeshData.Mesh;
					if(mesh.Intersect(intPos, intRay, out pointInfo)){
						// Keeps only the nearest hit across the whole tree; the first hit is
						// always taken because dist starts at -1.
						if(dist<0 || dist>pointInfo.Dist){
							dist = pointInfo.Dist;
							intersectPartsNo = (fr as DerivedFrame).dataNO;
						}
					}
				}
			}
			if(fr.FrameFirstChild!=null){
				fr = fr.FrameFirstChild;
				intersectsMouseRay(fr);
			}
			
			fr = localFrame;
			if(fr.FrameSibling!=null){
				fr = fr.FrameSibling;
				intersectsMouseRay(fr);
			}
		}
		
		/// <summary>
		/// 指定した番号のビットをオン
		/// </summary>
		/// <param name="partsNumber">選択するパーツの番号</param>
		public void SelectParts(int partsNumber){
			if(partsNumber != -1){
				selectParts = partsNumber;
				for(int i=0; i<data.count; i++){
					// Clears bit 0 on every motor while keeping bit 1, then sets bit 0 on the
					// chosen one; -1 changes nothing.
					data.parts[i].motor.state &= 2;
				}
				data.parts[partsNumber].motor.state |= 1;
			}
		}

		/// <summary>現在の角度値をロドニーのフォーマットに変換して返す</summary>
		/// <returns>全関節の角度情報</returns>
		public int[] getAngles(){
			int[] angles = new int[24];
			for(int i=0; i<data.count; i++){
				// Slots are indexed by channel; channels with no part stay 0.
				angles[data.parts[i].CH] = CastToInt(data.parts[i].acces.Angle);
			}
			return angles;
		}

		/// <summary>
		/// (角度の)float型の値をint型に変換する
		/// </summary>
		/// <param name="val">角度のfloat型情報</param>
		/// <returns>角度のint型情報</returns>
		public int CastToInt(float val){
			// Rounds to nearest with halves toward zero: 2.7 gives 3, -2.7 gives -3, while 2.5 and
			// -2.5 give 2 and -2.
			if((val%1)>0.5){
				return ((int)val+1);
			}else if((val%1)< - 0.5){
				return ((int)val-1);
			}else{
				return (int)val;
			}
		}

		public void UpdateAngle(System.Collections.ArrayList delta){
			foreach(Lorvitia.MoveFragment frag in delta){
				// Fragments for channels with no part are skipped; a CH outside 0-23 throws.
				if(data.taiou[frag.CH]!=-1){
					setAngleDelta(data.taiou[frag.CH], frag.Delta);
				}
			}
		}

		public void setPose(int[] pose){
			// pose needs at least 24 entries; each mapped channel's value is applied as an
			// absolute angle, clamped to the part's limits.
			for(int i=0; i<24; i++){
				if(data.taiou[i]!=-1)
				setAngle(data.taiou[i], pose[i]);
			}
		}
	}
}
