/*
 * An automated turret picks a target each frame, turns slowly while idle and, when attacking,
 * turns toward its target and spawns the weapon prefab every fireTimeout seconds. Targeting
 * depends on whether the turret shares the active player's team. If it does, it seeks the nearest
 * Player-tagged object of another team within range; otherwise it targets only the active player.
 * A hidden child object looks at the target, and its angles drive the horizontal yaw and vertical
 * pitch transforms.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    /// <summary>
    /// Idle keeps the turret turning slowly; Attack aims and fires at target.
    /// </summary>
    public enum State
    {
        Idle,
        Attack
    }

    public int team;
    public float health;

    public Object weapon;
    public Transform weaponTransform;
    public AudioClip rocketSound;

    public float range;
    public Transform vertical;
    public Transform horizontal;

    public float fireTimeout;
    public float verticalAngleLimit;

    /// <summary>
    /// Squared range, compared with squared distances so no square root is needed.
    /// </summary>
    private float sqrRange;
    private GameObject target;
    private float fireTimer;
    private State state;

    private GameObject dummyAimer;

    private void Start()
    {

        // An AudioSource is added when none exists, so the settings below have a source to apply
        // to.
        if (audio == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio.playOnAwake = false;
        audio.clip = rocketSound;
        audio.minDistance = 40f;


        sqrRange = range * range;
        // A random starting yaw means idle turrets don't all face the same way.
        horizontal.transform.rotation = Quaternion.Euler(0, Random.Range(0,360), 0);


        // The dummy aimer starts with the turret's pose and is parented to it, so it moves with
        // the turret; its LookAt result supplies the aim angles.
        dummyAimer = new GameObject("Turret (Dummy Aimer)");
        dummyAimer.transform.position = transform.position;
        dummyAimer.transform.rotation = transform.rotation;
        dummyAimer.transform.parent = transform;
    }

    public void SetTeam(int newTeam)
    {
        team = newTeam;
    }

    private void Update()
    {

        if (PlayerData.Instance.activePlayerTransform == null)
        {
            state = State.Idle;
        }

        else
        {

            // On the active player's team, the turret looks for the nearest player of another
            // team.
            if (team == PlayerData.Instance.activePlayerTransform.gameObject.GetComponent<Player>().team)
            {

                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                float minDist = Mathf.Infinity;
                target = null;

                foreach (GameObject go in players)
                {
                    if ((go.GetComponent<Player>() != null) && (go.GetComponent<Player>().team != team))
                    {
                        float dist = (go.transform.position - transform.position).sqrMagnitude;
                        // Players beyond range are skipped, and the closest of the rest becomes
                        // the target.
                        if (dist > sqrRange)
                        {
                            continue;
                        }
                        if (dist < minDist)
                        {
                            target = go;
                            minDist = dist;
                        }
                    }
                }

                if (target != null)
                {
                    state = State.Attack;
                }
                else
                {
                    state = State.Idle;
                }
            }
            else
            {
                // Only the active player is checked. For example, a range of 30 gives a sqrRange
                // of 900, so a player 25 units away (625) is attacked.
                float dist = (PlayerData.Instance.activePlayerTransform.position - transform.position).sqrMagnitude;
                if (dist < sqrRange)
                {
                    target = PlayerData.Instance.activePlayerTransform.gameObject;
                    state = State.Attack;
                }
                else
                {
                    state = State.Idle;
                }
            }
        }


        if (state == State.Idle)
        {
            // While idle, the turret sweeps 10 degrees per second around the vertical axis.
            horizontal.Rotate(0, Time.deltaTime * 10, 0);
        }
        if (state == State.Attack)
        {

            dummyAimer.transform.LookAt(target.transform);

            // A Lerp by 0.1 each frame closes a tenth of the remaining angle, so aiming eases in,
            // and its speed depends on frame rate.
            horizontal.rotation = Quaternion.Lerp(horizontal.rotation, Quaternion.Euler(0, dummyAimer.transform.eulerAngles.y, 0), 0.1f);
            vertical.localRotation = Quaternion.Lerp(vertical.localRotation, Quaternion.Euler(dummyAimer.transform.eulerAngles.x, 0, 0), 0.1f);

            fireTimer += Time.deltaTime;
            // Example: a fireTimeout of 2 fires about every 2 seconds while attacking. The timer
            // is reset only after a shot, so time spent attacking earlier still counts.
            if (fireTimer > fireTimeout)
            {
                audio.Play();
                GameObject go = (GameObject)Instantiate(weapon, weaponTransform.position, weaponTransform.rotation);
                // The spawned projectile ignores collisions with the turret's own collider, so it
                // does not hit the turret as it leaves.
                Physics.IgnoreCollision(go.collider, collider);
                fireTimer = 0;
            }
        }
    }
}
