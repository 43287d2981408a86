/*
 * Swaps a coin's visual by spawning child prefabs chosen by valor: 1 picks the Azul prefabs, -1
 * the Lila ones, and any other value spawns nothing. Cambio removes the base coin and spawns the
 * static prefab. SegundoCambio then destroys whatever Cambio spawned and puts the matching Rotate
 * prefab in its place, so it expects Cambio to have run first.
 */
using UnityEngine;

public class MonedaData : MonoBehaviour
{
    public GameObject MonedaAzul;
    public GameObject MonedaLila;
    public GameObject MonedaBase;
    public GameObject RotateLila;
    public GameObject RotateAzul;

    public int valor;

    private GameObject Mon;

    public void Cambio()
    {
        if (MonedaBase)
        {
            Destroy(MonedaBase);
        }
        switch (valor)
        {
            case 1:
                Mon = Instantiate(MonedaAzul, transform.position, transform.rotation);
                Mon.transform.SetParent(transform);
                break;
            case -1:
                Mon = Instantiate(MonedaLila, transform.position, transform.rotation);
                Mon.transform.SetParent(transform);
                break;
            default:
                break;
        }
    }

    public void SegundoCambio()
    {
        Destroy(Mon);
        switch (valor)
        {
            case 1:
                Mon = Instantiate(RotateAzul, transform.position, transform.rotation);
                Mon.transform.SetParent(transform);
                break;
            case -1:
                Mon = Instantiate(RotateLila, transform.position, transform.rotation);
                Mon.transform.SetParent(transform);
                break;
            default:
                break;
        }
    }

    public void Destroy_All() {
        Destroy(this.gameObject);
    }
}
