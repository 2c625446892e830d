public static class TextUtilsTQ
{
	// Minutes and seconds, e.g. 125 gives "02:05".
	public static string getStringTimer(int pSeconds)
	{
		return (pSeconds / 60).ToString("00") + ":" + (pSeconds % 60).ToString("00");
	}
}
