using UnityEngine;

public class Arrow : MonoBehaviour
{

    public Soldier target;
    public float speed = 1f;
    public int damage = 5;
    private AudioSource audioSource;
    private bool dealtDamage;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Also reached half a second after a hit, once NullTarget clears the target, so the arrow
        // lives long enough for its sound.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        // Damage is dealt once. The arrow then stays still until it is removed.
        if (dealtDamage)
            return;

        if (Vector3.Distance(target.transform.position, transform.position) < 0.1f) //touching the target hit it
        {
            dealtDamage = true;
            audioSource.Play();
            target.TakeDamage(damage);
            Invoke("NullTarget", 0.5f);
        }
        else //move toward it otherwise
        {
            Vector3 direction = (target.transform.position - transform.position).normalized; //get direction of movement
            // Speed is in units per second, so movement does not depend on frame rate.
            Vector3 step = direction * speed * Time.deltaTime; //multiply it by speed and deltatime
            transform.position += step; //add to position
        }
    }


    void NullTarget()
    {
        target = null;
    }
}
