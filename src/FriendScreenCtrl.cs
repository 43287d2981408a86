/*
 * Fills a head-to-head panel by copying the player's and rival's names and pictures already shown
 * by HeaderInfoManager. It then tints each division image with DivisionManager's colour for the
 * given division. Init must run after the header is filled, because it reads the header's current
 * text and sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScreenCtrl : MonoBehaviour
{
	public Text userName;
	public Text friendName;
	public Image userFace;
	public Image friendFace;
	public Image userNormalDivisionImage;
	public Image rivalNormalDivisionImage;

	private HeaderInfoManager HIM;

	public void Init(int userDiv, int friendDiv)
	{
		HIM = HeaderInfoManager.instance;
		userName.text = HIM.userName.text;
		friendName.text = HIM.remoteName.text;
		userFace.sprite = HIM.userImage.sprite;
		friendFace.sprite = HIM.rivalImage.sprite;
		UserSetupDivision(userDiv);
		RivalSetupDivision(friendDiv);
    }

	private void UserSetupDivision(int division)
	{
		DivisionManager divisionManager = DivisionManager.instance;

		Color color = divisionManager.GetColor(division);
		userNormalDivisionImage.color = color;
	}

	private void RivalSetupDivision(int division)
	{
		DivisionManager divisionManager = DivisionManager.instance;

		Color color = divisionManager.GetColor(division);
		rivalNormalDivisionImage.color = color;
	}
}
