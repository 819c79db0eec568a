/*
 * Wraps one m_Effect master-data row, found by ID, exposing its target object, target type and
 * placement as read-only properties. EffectObj adds nothing beyond passing the ID to the base
 * constructor.
 */
using UniLinq;

namespace Brinotor
{
	public class EffectObjBase {
		/// <summary>
		/// Declared values start at None = 0 and count up by one.
		/// </summary>
		public enum Traget2D3D {
			None = 0,
			Type2D,		// 2D
			Type3D,		// 3D
		};

		
		public enum PositionType {
			None = 0,
			Relative,	// 相対
			Absolute,	// 絶対
			Head,		// 頭
			Bust,		// 胸
			Waist,		// 腰
			Hand_R,		// 右手
			Hand_L,		// 左手
			Calf_R,		// 右ふくらはぎ
			Calf_L,		// 左ふくらはぎ
			Footsteps,	// 足元
		};
		
		private m_Effect mEffect;
		
		/// <summary>
		/// Takes the first master row whose id matches; every getter then reads through mEffect.
		/// </summary>
		public EffectObjBase(int id) {
			mEffect = KotodamaDataManager.getMst<m_Effect>().Where(p => p.id == id).FirstOrDefault();
		}
		
		public int EffectId		{ get {return mEffect.id;}}		// ID
		public int ObjectId		{ get {return mEffect.objectId;}}			// 対象ID
		/// <summary>
		/// Returned as the raw int from the row, not cast to an enum.
		/// </summary>
		public int TargetType	{ get {return mEffect.targetType;}}			// 対象オブジェクトのタイプ
		public int PosType		{ get {return mEffect.posType;}}			// 演出対象ポジションタイプ
		/// <summary>
		/// Offsets are stored as whole numbers in the master data.
		/// </summary>
		public int PosX			{ get {return mEffect.posX;}}				// エフェクトポジションX
		public int PosY			{ get {return mEffect.posY;}}				// エフェクトポジションY
		public int PosZ			{ get {return mEffect.posZ;}}				// エフェクトポジションZ
	};
	
	public class EffectObj : EffectObjBase {
		public EffectObj(int id): base(id) {}
	};
}
