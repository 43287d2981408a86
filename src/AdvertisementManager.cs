/*
 * Turns ads off from server config: a missing flag leaves them on, 1 keeps them on, and any other
 * number disables all three ad sources.
 */
using SimpleJSON;

public static class AdvertisementManager {

	public static void ConfigAdvertisement(JSONNode data){

		if (data["config_advertisement_active"] == null)
			return;

		var active = int.Parse(data["config_advertisement_active"].Value);
		if (active == 1)
			return;

		DisableAdvertisements();
	}

	public static void DisableAdvertisements(){
		Banner.DisableAdvertisement();
		Intersitial.DisableAdvertisement();
        ChartboostPRINOTRA.DisableAdvertisement();
	}

}
