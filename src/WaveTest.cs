using UnityEngine;

/// <summary>
/// An expanding ring drawn by a LineRenderer. Enemies compare ColorName with their tag, and a
/// "Stun" tag set by the shooter stuns them instead.
/// </summary>
public class WaveTest : MonoBehaviour
{
    [HideInInspector]
    public Color WaveColor;
    private Renderer waveRenderer;
    [HideInInspector]
    public string ColorName;
    public float Speed;

    public int segments;
    public float radius;
    private LineRenderer line;




    /// <summary>
    /// PlayerWaveShooter sets this right after Instantiate, and Start runs later, so its value is
    /// already in place.
    /// </summary>
    public float DeadTime = 0.5f;

    void Start()
    {

        line = gameObject.GetComponent<LineRenderer>();    //Cojo el componente LineRenderer que hay en este objeto
        // The extra point repeats the first so the circle closes; 4 segments give points at 0, 90,
        // 180, 270 and 360 degrees.
        line.SetVertexCount(segments + 1);                 //Seteo el tamaño que deben tener los arrays internos de LineRenderer, para que entren todos los segmentos de este circulo
        line.useWorldSpace = false;                        //Indico que no voy a dibujar directamente en el mundo (cordenadas globales de la escena), sino que los puntos que voy a dibujar en el LineRenderer van a ser con cordenadas locales, que van a estar relacionados con el GameObject del circulo y encima sus cordenadas son las locales al circulo, en vez de ser coordenadas respecto al centro de la escena.

        WaveFormation();
        // The ring starts at zero scale and grows by Speed per second on every axis.
        transform.localScale = Vector3.zero;
        // Rotating −90° about X lays the local XY circle flat on the ground.
        transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        line.endColor = WaveColor;
        line.startColor = WaveColor;
        waveRenderer = GetComponent<Renderer>();
        waveRenderer.material.SetFloat("_Intensity", 1);

    }


    void Update()
    {
        transform.localScale += Vector3.one * Speed * Time.deltaTime;
        DeathTimer();


    }

    void DeathTimer()
    {
        DeadTime -= Time.deltaTime;
        // Intensity is DeadTime × 2, so a 1 s wave starts at 2 and reaches 0 as it is destroyed.
        waveRenderer.material.SetFloat("_Intensity", DeadTime*2);

        if (DeadTime <= 0)
        {
            Destroy(gameObject);
        }
    }
    void WaveFormation()
    {

        float x;
        float y;
        float z = 0f;

        float angle = 0f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle);
            y = Mathf.Cos(Mathf.Deg2Rad * angle);

            //Mete en la posición [i] un x,y,z, en modo vector, que militiplicado por radio me da el radio con el que estoy trabajando
            line.SetPosition(i, new Vector3(x, y, z) * radius);

            angle += (360f / segments);
        }
    }
}
