namespace gpsGraphControl
{
	/// <summary>
	/// One GPS report: the position solution and whether it comes from dead reckoning.
	/// </summary>
	public class CgpsData
	{
		public bool isDrFix;
		public CgpsPvt pvt;
	}

	/// <summary>
	/// Position solution: whether the fix is valid, where it is and the id of its place mark.
	/// </summary>
	public class CgpsPvt
	{
		public bool bFixValid;
		public double lat;
		public double lon;
		public int id;
	}
}
