/*
 * Delegate types for the map control's handlers and events: the GPS ones take a whole CgpsData
 * report, and the geo-IP ones take bare latitude and longitude.
 */
namespace gpsGraphControl
{
	public delegate void GpsDataHandler(CgpsData gpsData, bool bPan);

	public delegate void ClearDataHandler();

	public delegate void BackgroundTimerHandler();

	public delegate void MarkerSelectedHandler(int id);

	public delegate void GeoIpLocationCallback(double dLat, double dLon, bool permission);

	public delegate void RestoreMarkerDefaultsHandler();

	public delegate void BackgroundGpsDataHandler(CgpsData gpsData);

	public delegate void GeoIpLocationHandler(double dLat, double dLon);
}
