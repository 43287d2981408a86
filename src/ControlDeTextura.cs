/*
 * Swaps the layer textures of one material on this object's Renderer, the material being chosen by
 * _m_indice, for a shader named "Shaders estudio/Mobile/Multicapa". Each Cambiar method re-reads
 * the material and stores the texture in its field so the matching getter returns it. It writes
 * the texture to the shader property only when the object is active and the shader name matches;
 * an inactive object only logs a warning. _Debug turns on extra log lines.
 */
using UnityEngine;

public class ControlDeTextura : MonoBehaviour {

    /// <summary>
    /// Cleared in both Awake and Start, so an Inspector value is overridden; set it after Start to
    /// see the logs.
    /// </summary>
    public bool _Debug;
    /// <summary>
    /// Index into Renderer.materials; it must be below the material count, or RecargarMaterial
    /// throws.
    /// </summary>
    public int _m_indice;

    /// <summary>
    /// Refreshed at the start of every Cambiar call, so a value set by AsignarMaterial lasts only
    /// until the next change.
    /// </summary>
    private Material _material_a_cambiar;

    private Texture2D _fondo;
    private Texture2D _foto;
    private Texture2D _rareza;
    private Texture2D _escudo;
    private Texture2D _n_sup;
    private Texture2D _n_inf;
    private Texture2D _n_der;
    private Texture2D _n_izq;

    /// <summary>
    /// Each getter returns the last texture passed to its Cambiar method, even when that texture
    /// was not applied to the material.
    /// </summary>
    public Texture2D fondo{
        get{ return _fondo;}
    }

    public Texture2D foto{
        get{ return _foto;}
    }

    public Texture2D rareza{
        get{ return _rareza;}
    }

    public Texture2D escudo{
        get{ return _escudo;}
    }

    public Texture2D N_Sup{
        get{ return _n_sup;}
    }

    public Texture2D N_Inf{
        get{ return _n_inf;}
    }

    public Texture2D N_Der{
        get{ return _n_der;}
    }

    public Texture2D N_Izq{
        get{ return _n_izq;}
    }

    /// <summary>
    /// Reads the material in Awake, so it is set before any Start runs.
    /// </summary>
    void Awake () {
        RecargarMaterial ();
        _Debug = false;
    }
    
    void Start () {
        _Debug = false;
        RecargarMaterial ();
    }

    public void nombre_del_shader(){
        // Logs the material's shader name, which is the value each Cambiar method compares
        // against.
        Debug.Log ("" + _material_a_cambiar.shader.name);
    }

    public void CambiarFondo (Texture2D img) {

        // Re-read first, so a changed _m_indice or renderer material takes effect.
        RecargarMaterial ();
        // Stored before the checks, so the field is updated even when the material is not.
        _fondo = img;

        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del fondo");
        }

        if (this.gameObject.activeSelf) {
            // Any other shader leaves the material untouched and logs nothing.
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen de fondo");
                }
                _material_a_cambiar.SetTexture ("_Fondo", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    /// <summary>
    /// Same steps as CambiarFondo but without the debug logs, writing to _Foto.
    /// </summary>
    public void CambiarFoto (Texture2D img){
        RecargarMaterial ();
        _foto = img;

        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                _material_a_cambiar.SetTexture ("_Foto", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarRareza (Texture2D img){
        RecargarMaterial ();
        _rareza = img;

        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                _material_a_cambiar.SetTexture ("_Rareza", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarEscudo (Texture2D img){
        RecargarMaterial ();
        _escudo = img;
        
        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del escudo");
        }
        
        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen del escudo");
                }
                // This method writes to the shader property named _Sield.
                _material_a_cambiar.SetTexture ("_Sield", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    /// <summary>
    /// The four number layers use the shader properties _NSup, _NInf, _NDer and _NIzq.
    /// </summary>
    public void CambiarNSuperior (Texture2D img){
        RecargarMaterial ();
        _n_sup = img;
        
        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del numero superior");
        }
        
        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen del numero superior");
                }
                _material_a_cambiar.SetTexture ("_NSup", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNInferior (Texture2D img){
        RecargarMaterial ();
        _n_inf = img;
        
        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del numero inferior");
        }
        
        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen del numero inferior");
                }
                _material_a_cambiar.SetTexture ("_NInf", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNDerecha (Texture2D img){
        RecargarMaterial ();
        _n_der = img;
        
        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del numero de la derecha");
        }
        
        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen del numero de la derecha");
                }
                _material_a_cambiar.SetTexture ("_NDer", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }

    public void CambiarNIzquierda (Texture2D img){
        RecargarMaterial ();
        _n_izq = img;
        
        if (_Debug) {
            Debug.Log ("Se procede a cambiar la imagen del numero de la izquierda");
        }
        
        if (this.gameObject.activeSelf) {
            if (_material_a_cambiar.shader.name == "Shaders estudio/Mobile/Multicapa") {
                if (_Debug) {
                    Debug.Log ("El shader coincide, se puede cambiar la imagen del numero de la izquierda");
                }
                _material_a_cambiar.SetTexture ("_NIzq", img);
            }
        } else {
            Debug.LogWarning ("El objeto no esta activo, no se puede acceder al material");
        }
    }


    /// <summary>
    /// Only stores the index; the material is re-read on the next Cambiar call.
    /// </summary>
    public void CambiarIndice (int i){
        _m_indice = i;
    }

    /// <summary>
    /// Lasts only until the next Cambiar call or Start, since both re-read the material from the
    /// renderer.
    /// </summary>
    public void AsignarMaterial(Material _mat){
        _material_a_cambiar = _mat;
    }

    private void RecargarMaterial(){
        // Renderer.materials returns this renderer's own material instances, so texture changes
        // affect only this object.
        _material_a_cambiar = this.gameObject.GetComponent<Renderer> ().materials[_m_indice];
    }
}
