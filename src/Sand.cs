/*
 * Plays a sand sound and particle burst at a collision point, both scaled by impact speed.
 */
using UnityEngine;

public class Sand : MonoBehaviour {

    private AudioSource myAudio;
    private ParticleSystem myParticles;

    void Start () {
        myAudio = GetComponent<AudioSource>();
        myParticles = GetComponent<ParticleSystem>();
    }

    public void Hit(Vector2 hit,Vector2 vel)
    {
        // Speed is truncated to an int. At 9.7 the volume is 9/15 = 0.6, the start speed of 2.25
        // clamps to 1.5, and 9 particles are emitted.
        int velocity = (int)vel.magnitude;

        myAudio.volume = velocity / 15f;
        myAudio.pitch = Random.Range(0.9f, 1f);
        myAudio.Play();

        this.transform.position = new Vector3(hit.x,hit.y,this.transform.position.z);

        myParticles.startSpeed = Mathf.Clamp(velocity / 4f, 0.3f, 1.5f);
        myParticles.Emit(velocity);
    }

}
