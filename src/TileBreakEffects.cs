using UnityEngine;

/// <summary>
/// 타일 파괴 이펙트.
/// </summary>
public class TileBreakEffects : MonoBehaviour {

    public float duration;
    public ParticleSystem particle;
    Transform effectTransform;
    public int index;

    void Awake () {
        effectTransform = gameObject.transform;
        particle = gameObject.GetComponent <ParticleSystem> ();
        // The deactivation delay equals the particle start lifetime, read once in Awake.
        duration = particle.startLifetime;
    }

    /// <summary>
    /// 활성화될 때 파티클 재생
    /// </summary>
    void OnEnable (){

        particle.Play ();
        // Invoke takes the method by name, so renaming Return stops the deactivation.
        Invoke ("Return", duration);
    }

    /// <summary>
    /// 파티클이 다 재생되면 실행할 함수.
    /// </summary>
    void Return () {
        // Parks at x = index * 2, y 100, the same place Tile parks broken tiles.
        effectTransform.position = new Vector3 (index*2, 100 , 0f);
        particle.Stop ();
        particle.Clear ();
        gameObject.SetActive (false);
    }
}
