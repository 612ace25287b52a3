namespace TribeMaster.Conf {
	/// <summary>
	/// Fixed divisors shared by formulas that turn stored integer figures into rates or counts.
	/// </summary>
	public class EffectConst {
		/// <summary>
		/// 数值换算为比例时使用
		/// </summary>
		public const int ValueToRate = 10000;

		/// <summary>
		/// 公式中领域系数换算为实际数量时使用
		/// </summary>
		public const int FieldToFigure = 1100;

		/// <summary>
		/// 公式中学习领域系数换算为科技研究比例时使用
		/// </summary>
		public const int FieldToStudyDR = 10200;
	}
}
