/*
 * Holds the sprite sets that tournament screens read from one place; OverlayFinalTorneo takes its
 * ring image from anillos by index, 0 for a win, 1 for a lost final and 2 for a lost semifinal.
 */
using UnityEngine;

public class ImagenesTorneo : MonoBehaviour {

	public Sprite[] anillos;
  public Sprite[] match;
  public Sprite[] matchPath;
  public Sprite[] Reward;
  public Sprite[] path;
  public Sprite path_current;
  public Sprite path_next;
  public Sprite path_won;
  public Sprite match_current;
  public Sprite match_next;
  public Sprite match_lost;
  public Sprite match_won;
  public Sprite packs_gris;
  public Sprite packs_green;
  public Sprite dot_path_current;
  public Sprite dot_path_won;
  public Sprite dot_path_next;
}
