namespace JewelryMaster
{
	public enum PartsFlag
	{
		NONE,	//何も無い Nothing
		LOCK,	//止めるパーツ indicate when the parts to stop
		/// <summary>
		/// COUNT marks a part already counted in the current check pass.
		/// </summary>
		COUNT	//計算したフラグ The calculated flag
	}
}
