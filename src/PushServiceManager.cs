using System;
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;

/// <summary>
/// Persistent object that registers for remote notifications once a user ticket exists, routes
/// incoming match requests, and rebuilds the local reminder schedule.
/// </summary>
public class PushServiceManager : MonoBehaviour
{
	public static PushServiceManager instance;
	private bool tokenRegistered;


	// Use this for initialization
	void Awake ()
	{
		//Destruir repetidos, solo debe existir uno en toda la aplicación
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		// Registration waits until Services.userTicket is set; see IniciarPushes.
		StartCoroutine(IniciarPushes());
	}


	public void InitPushes()
	{
		NPBinding.NotificationService.ClearNotifications();
		// Notification types are registered before the remote token is requested.
		NPBinding.NotificationService.RegisterNotificationTypes (NotificationType.Badge | NotificationType.Sound | NotificationType.Alert);
		NPBinding.NotificationService.RegisterForRemoteNotifications ();
	}


	// Las suscripciones a eventos deben desactivarse al destruir/desactivar el gameobject
	void OnEnable ()
	{
		// Subscribe To Notification Service Events //
		NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;
		// These events are static, so a handler left attached would still fire on a destroyed
		// instance.
		NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
	}




	// Las suscripciones a eventos deben desactivarse al destruir/desactivar el gameobject
	void OnDisable ()
	{
		// Unsubscribe Notification Service Events //
		NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;
	}


	/// <summary>
	/// The response for remote notification registration request. This event is raised with the device token passed as an argument.
	/// The first non-empty device token is stored.
	/// </summary>
	/// <param name='_deviceToken'>
	/// _device token.
	/// </param>
	/// <param name='_error'>
	/// _error message.
	/// </param>
	void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
	{
		// A null or empty token is dropped without reading _error, and once a token is stored this
		// instance ignores later events.
		if(tokenRegistered || string.IsNullOrEmpty(_deviceToken))
		{
			return;
		}
		tokenRegistered = true;
		Services.instance.StoreDeviceToken(_deviceToken);
		User.deviceToken = _deviceToken;
	}

	void DidReceiveRemoteNotificationEvent(CrossPlatformNotification _notification)
	{		// Quick access to notification attributes //
		if(_notification.UserInfo != null)
		{
			FriendRequestManager requestManager = FriendRequestManager.GetInstance();
			// Without a FriendRequestManager the notification is dropped, not queued.
			if(requestManager == null)
			{
				return;
			}
			
			// Payload "type" "1" is a match request with the sender in "idFB", and "2" cancels the
			// pending request. Any other value is ignored.
			if(Convert.ToString(_notification.UserInfo["type"]) == "1")
			{
				requestManager.ReceiveMatchRequest(_notification.UserInfo["idFB"].ToString());
			}
			if(Convert.ToString(_notification.UserInfo["type"]) == "2")
			{
				requestManager.CancelRequest();
			}
		}
	}


	public void LocalPushesSchedeule()
	{
		// Everything is cancelled first so repeated calls don't stack duplicates. Turning off
		// localPushes_general therefore also clears the existing schedule.
		NPBinding.NotificationService.CancelAllLocalNotification ();


		if (!Config.localPushes_general) 
		{
			return;
		}


		// Unix seconds in UTC. User.registerDate and the season_* fields are subtracted from it,
		// so they must be Unix seconds too.
		double nowDate = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
		double registerDate = User.registerDate;
		double dayInSeconds = 24 * 60 * 60;
		double hourInSeconds = 60 * 60;
		bool is3daysOld = nowDate - registerDate >= 3 * dayInSeconds;

		//Push_1: Tienes XXXX por reclamar !
		if (Config.localPushes_1 && nowDate - registerDate <= dayInSeconds)
		{
			var contenido = string.Empty;
			if (User.FreeTournament) {
				contenido = I18NDictionary.Get ("local_push_1_cont");

			} else {
				contenido = I18NDictionary.Get ("local_push_1_cont_alt");

			}
			// Fires exactly one day after registration. For example, registering 10 h ago gives
			// 86400 - 36000 = 50400 s, which is 14 h from now.
			CrossPlatformNotification push_1_p = LocalPush ((long)(registerDate + dayInSeconds - nowDate), 
				                                     eNotificationRepeatInterval.NONE, 
				                                     Services.instance.GetFranquiciaNameFlip(),
				contenido
			);
			NPBinding.NotificationService.ScheduleLocalNotification(push_1_p);
		}

		//Push_2: Consigue a Lebron!
		if (Config.localPushes_2 && nowDate - registerDate <= dayInSeconds * 2)
		{
			CrossPlatformNotification localPush = LocalPush ((long)(registerDate + dayInSeconds*2 - nowDate), 
				                                     eNotificationRepeatInterval.NONE, 
				                                     Services.instance.GetFranquiciaNameFlip(), 
				                                     NombresPush());
			NPBinding.NotificationService.ScheduleLocalNotification(localPush);
		}


		//Push_3: Más de X000 usuarios ya han participado.
		if (Config.localPushes_3 && nowDate - registerDate <= dayInSeconds * 2)
		{
			CrossPlatformNotification local_3_Push = LocalPush ((long)(registerDate + dayInSeconds*4 - nowDate), 
				eNotificationRepeatInterval.NONE, 
				Services.instance.GetFranquiciaNameFlip(), 
				I18NDictionary.Get("local_push_3_cont"));
			NPBinding.NotificationService.ScheduleLocalNotification(local_3_Push);
		}

		//Push_4: Faltan 24 horas para que termine esta temporada
		if (Config.localPushes_4) 
		{
			double push_4_segundosEntreFase = User.season_next - nowDate;
			if (push_4_segundosEntreFase >= 0) 
			{
				// Counted from the next season boundary. With season_next 2 h away, it fires after
				// 2 + 72 + 21 = 95 h.
				CrossPlatformNotification push_4_p = LocalPush ((long)(push_4_segundosEntreFase + 3*dayInSeconds + (21*hourInSeconds)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_4_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_4_p);
			}
		}


		//Push_5: Te quedan 3 días para reclamar los premios de fase previa.
		if (Config.localPushes_5 && nowDate - User.season_start < (dayInSeconds * 5) - (3 * hourInSeconds))
		{
			// Push_5 to Push_9 fire at season_start plus N days minus 3 h. With N = 5 that is 117
			// h after season start.
			CrossPlatformNotification push_5_p = LocalPush ((long)(User.season_start + (dayInSeconds * 5) - (3 * hourInSeconds) - nowDate), 
				eNotificationRepeatInterval.NONE, 
				Services.instance.GetFranquiciaNameFlip(),
				I18NDictionary.Get ("local_push_5_cont")
			);
			NPBinding.NotificationService.ScheduleLocalNotification(push_5_p);

		}

		//Push_6: Empieza la fase previa llena de goles solo disponibles para ti
		if (Config.localPushes_6 && is3daysOld) 
		{
			double push_6_segundosDesdeStart = nowDate - User.season_start;
			if (push_6_segundosDesdeStart < dayInSeconds * 5) 
			{
				CrossPlatformNotification push_6_p = LocalPush ((long)(User.season_start + (dayInSeconds * 7) - (3 * hourInSeconds) - nowDate), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_6_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_6_p);
			}
		}

		//Push_7: Te quedan X días para reclamar los premios de fase previa.
		if(Config.localPushes_7 && nowDate - User.season_start < (dayInSeconds * 10) - (3 * hourInSeconds))
		{
			CrossPlatformNotification push_7_p = LocalPush ((long)(User.season_start + (dayInSeconds * 10) - (3 * hourInSeconds) - nowDate), 
				eNotificationRepeatInterval.NONE, 
				Services.instance.GetFranquiciaNameFlip(),
				I18NDictionary.Get ("local_push_7_cont")
			);
			NPBinding.NotificationService.ScheduleLocalNotification(push_7_p);
		}

		//Push_8: El sorteo de fase previa se produce a las 3 AM.
		if (Config.localPushes_8 && nowDate - User.season_start < (dayInSeconds * 12) - (3 * hourInSeconds))
		{
			CrossPlatformNotification push_8_p = LocalPush ((long)(User.season_start + (dayInSeconds * 12) - (3 * hourInSeconds) - nowDate), 
				eNotificationRepeatInterval.NONE, 
				Services.instance.GetFranquiciaNameFlip(),
				I18NDictionary.Get ("local_push_8_cont")
			);
			NPBinding.NotificationService.ScheduleLocalNotification(push_8_p);
		}

		//Push_9: Empieza fase 1 llena de goles. ¡Juega ahora!
		if (Config.localPushes_9 && is3daysOld) 
		{
			double push_9_segundosDesdeStart = nowDate - User.season_start;
			if (push_9_segundosDesdeStart <= dayInSeconds * 13) 
			{
				CrossPlatformNotification push_9_p = LocalPush ((long)(User.season_start + (dayInSeconds * 15) - (3 * hourInSeconds) - nowDate), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_9_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_9_p);
			}

		}

		//Push_10: Comienza EP. ¡Sólo estás a 10 días de Real Madrid - Barcelona!
		if (Config.localPushes_10 && is3daysOld) 
		{
			double push_10_segundosEP = User.season_end - nowDate;
			if (push_10_segundosEP >= (dayInSeconds * 10) + (3 * hourInSeconds)) 
			{
				// Push_10 to Push_13 fire N days plus 3 h before season_end, and only while at
				// least that remains. With season_end 12 days away and N = 10, that is 48 - 3 =
				// 45 h from now.
				CrossPlatformNotification push_10_p = LocalPush ((long)(push_10_segundosEP - (dayInSeconds * 10) - (3 * hourInSeconds)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_10_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_10_p);
			}
		}


		//Push_11: ¡Sólo a falta de Semifinales y Final!
		if (Config.localPushes_11 && is3daysOld)
		{
			double push_11_segundosEP = User.season_end - nowDate;
			if (push_11_segundosEP >= (dayInSeconds * 7) + (3 * hourInSeconds))
			{
				CrossPlatformNotification push_11_p = LocalPush ((long)(push_11_segundosEP - (dayInSeconds * 7) - (3 * hourInSeconds)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_11_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_11_p);
			}
		}

		//Push_12: Faltan 3 días para Semifinal.
		if (Config.localPushes_12 && is3daysOld) 
		{
			double push_12_segundosEP = User.season_end - nowDate;
			if (push_12_segundosEP >= (dayInSeconds * 3) + (3 * hourInSeconds)) 
			{
				CrossPlatformNotification push_12_p = LocalPush ((long)(push_12_segundosEP - (dayInSeconds * 3) - (3 * hourInSeconds)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_12_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(push_12_p);
			}
		}

		//Push_13: Real Madrid – Barcelona. ¡Sólo estás a 1 día! Y juegas 2 semifinales. ¡Prepárate para el clásico!
		if (Config.localPushes_13 && is3daysOld) 
		{
			double push_13_segundosEP = User.season_end - nowDate;
			if (push_13_segundosEP >= (dayInSeconds * 1) + (3 * hourInSeconds)) 
			{
				CrossPlatformNotification p = LocalPush ((long)(push_13_segundosEP - (dayInSeconds * 1) - (3 * hourInSeconds)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_13_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(p);
			}
		}

		//Push_14: [15s] Han pasado 24 horas desde el final de la fase previa
		if (Config.localPushes_14 && is3daysOld) 
		{
			double segundosPasados = User.season_next - nowDate;
			if (segundosPasados >= 0) 
			{
				// Fires 21 h after season_next.
				CrossPlatformNotification p = LocalPush ((long)(segundosPasados + (hourInSeconds * 21)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_14_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(p);
			}
		}

		//Push_15: Han pasado 5 días desde el inicio de la fase previa
		if (Config.localPushes_15) 
		{
			double segundosPasados = User.season_next - nowDate;
			if (segundosPasados >= 0) 
			{
				CrossPlatformNotification p = LocalPush ((long)(segundosPasados + (4 * dayInSeconds) + (hourInSeconds * 21)), 
					eNotificationRepeatInterval.NONE, 
					Services.instance.GetFranquiciaNameFlip(),
					I18NDictionary.Get ("local_push_15_cont")
				);
				NPBinding.NotificationService.ScheduleLocalNotification(p);
			}
		}
	}


	/// <summary>
	/// Builds the notification without scheduling it. The delay is relative, so the UTC-based
	/// offsets and DateTime.Now don't conflict. Fractional seconds were already dropped by the long
	/// casts. The title only reaches Android's ContentTitle, while iOS shows just AlertBody.
	/// </summary>
	public CrossPlatformNotification LocalPush(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, 
		string titulo, string contenido)
	{
		IDictionary _userInfo = new Dictionary <string, string>();
		// Every local notification carries the franchise name under "data".
		_userInfo ["data"] = Services.instance.GetFranquiciaNameFlip();


		CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties ()
		{
			HasAction   = true,
			AlertAction	= "alert action"
		};
		
		CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties ()
		{
			ContentTitle  = titulo,
			TickerText    = "ticker ticks over here",
			LargeIcon     = "AppIcon512.png"
		};


		return new CrossPlatformNotification ()
		{
			AlertBody              = contenido,
			FireDate               = System.DateTime.Now.AddSeconds (_fireAfterSec),
			RepeatInterval         = _repeatInterval,
			UserInfo               = _userInfo,
			iOSProperties          = _iOSProperties,
			AndroidProperties      = _androidProperties
		};
	}




	IEnumerator IniciarPushes()
	{ 
		// Polls once a second; if userTicket is never set, InitPushes never runs.
		while (Services.userTicket == null)
		{
			yield return new WaitForSeconds (1);
		}

		InitPushes ();
		yield return null;
	}


	/// <summary>
	/// Fills the Push_2 text: the localized string holds the placeholders "Lebron" and "Curry",
	/// which are replaced by two players of the current franchise.
	/// </summary>
	string NombresPush()
	{

		string msd = I18NDictionary.Get ("local_push_2_cont");
		string n1, n2;

		switch (Services.instance.currentFranchise)
		{
		

		case Franchises.Borussia: { n1 = "Reus"; n2 = "Bartra"; break; }
		case Franchises.Oporto: { n1 = "Casillas"; n2 = "Herrera"; break; }
		case Franchises.Psg: { n1 = "Cavani"; n2 = "Di María"; break; }
		case Franchises.Schalke04: { n1 = "Huntelaar"; n2 = "Embolo"; break; }
		case Franchises.AtleticoDeMadrid: { n1 = "Griezmann"; n2 = "Koke"; break; }
		case Franchises.Chelsea: { n1 = "Hazard"; n2 = "Diego Costa"; break; }
		case Franchises.Barcelona: { n1 = "Neymar"; n2 = "Messi"; break; }
		case Franchises.Napoles: { n1 = "Milik"; n2 = "Mertens"; break; }
		case Franchises.Benfica: { n1 = "Salvio"; n2 = "Marcelo"; break; }


		// Unknown franchises show the literal "NoName" and "NoName2" in the text.
		default: { n1 = "NoName"; n2 = "NoName2"; break; }
	}

		msd = msd.Replace ("Lebron", n1);
		msd = msd.Replace ("Curry", n2);

		return msd;
	}

}
