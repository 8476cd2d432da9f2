using System.Collections;
using UnityEngine;

public class CarScript : ThrowableScript
{
    public Transform deathShard;

    public GameObject lilSplosion;

    public GameObject bigSplosion;

    public GameObject carCorpse;

    public GameObject truckCorpse;

    public int hitPoints = 10;

    public bool isTruck;

    public float explosionForce = 100f;

    private Animator myAnim;

    private Vector3 artCenter = Vector2.zero;

    private Rigidbody2D myBody;

    private float theOrienter;

    private int groundLayerCheck = 16384;

    private int wallLayerCheck = 524288;

    private int enviroLayerCheck = 131072;

    private int beetLayerCheck = 4096;

    private int miscTerrLayerCheck = 8192;

    private int myGroundLayermask;

    private bool grounded = true;

    private bool damageCooling;

    private bool onFire;

    private float horzMovementThresh = 0.5f;

    private void Awake()
    {
        theOrienter = base.transform.localScale.x;
        myBody = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();
        GetSpriteSize(GetComponent<SpriteRenderer>());
        myLocation = GetComponent<MapLocatonUpdaterScript>();
        myLocation.amHazard = true;
        myGroundLayermask = (groundLayerCheck | wallLayerCheck | enviroLayerCheck | beetLayerCheck | miscTerrLayerCheck);
    }

    private void Start()
    {
        if (hitPoints <= 4)
        {
            StartFire();
        }
    }

    private IEnumerator FireDamage()
    {
        yield return new WaitForSeconds(Random.Range(10f, 20f));
        if (hitPoints <= 4)
        {
            TakeDamage(1);
            if (hitPoints <= 0)
            {
                yield break;
            }
            else
            {
                StartCoroutine("FireDamage");
            }
        }
    }

    private void Update()
    {
        if (hitPoints > 8.5f)
        {
            myAnim.SetFloat("HP", 3f);
        }
        else if (hitPoints > 4.5f)
        {
            myAnim.SetFloat("HP", 2f);
        }
        else
        {
            myAnim.SetFloat("HP", 1f);
        }
    }

    private void FixedUpdate()
    {
        Vector2 start = new Vector2(base.transform.position.x - 0.3f, base.transform.position.y - 0.6f);
        Vector2 end = new Vector2(base.transform.position.x + 0.3f, base.transform.position.y - 0.6f);
        Debug.DrawLine(start, end);
        if (Physics2D.Linecast(start, end, myGroundLayermask).collider != null)
        {
            if (!grounded)
            {
                Landing(myBody.velocity.y);
            }
        }
        else
        {
            myAnim.SetBool("Grounded", false);
            grounded = false;
        }
        if (theOrienter > 0f)
        {
            if (myBody.velocity.x > 0.01f)
            {
                myAnim.SetBool("MovingForward", true);
                myAnim.SetBool("MovingBackward", false);
            }
            else if (myBody.velocity.x < 0f - horzMovementThresh)
            {
                myAnim.SetBool("MovingBackward", true);
                myAnim.SetBool("MovingForward", false);
            }
            else
            {
                myAnim.SetBool("MovingBackward", false);
                myAnim.SetBool("MovingForward", false);
            }
        }
        else if (myBody.velocity.x < 0f - horzMovementThresh)
        {
            myAnim.SetBool("MovingForward", true);
            myAnim.SetBool("MovingBackward", false);
        }
        else if (myBody.velocity.x > horzMovementThresh)
        {
            myAnim.SetBool("MovingBackward", true);
            myAnim.SetBool("MovingForward", false);
        }
        else
        {
            myAnim.SetBool("MovingBackward", false);
            myAnim.SetBool("MovingForward", false);
        }
    }

    private void Landing(float landingForce)
    {
        if (landingForce * -1f > 1f)
        {
            myAnim.SetTrigger("HitGround");
        }
        myAnim.SetBool("Grounded", true);
        grounded = true;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Transform transform = col.collider.transform.root;
        if ((bool)col.gameObject.GetComponent<InstantDeathBarrierScript>())
        {
            Object.Destroy(base.gameObject);
        }
        else
        {
            if (!(col.relativeVelocity.sqrMagnitude >= 100f))
            {
                if (transform.GetComponent<SteadyBeetCon>() != null)
                {
                    thrower = transform.GetComponent<SteadyBeetCon>();
                }
                return;
            }
            float num = col.relativeVelocity.sqrMagnitude;
            if (transform.GetComponent<SteadyBeetCon>() != null)
            {
                if (transform.GetComponent<SteadyBeetCon>() != thrower)
                {
                    SteadyBeetCon component = transform.GetComponent<SteadyBeetCon>();
                    float hazardScaling = 1f;
                    if (component.gameObject.layer != launcherLayer && col.relativeVelocity.magnitude >= 0.5f)
                    {
                        int introFrames = 1;
                        if (col.relativeVelocity.y <= -0.25)
                        {
                            introFrames = 0;
                            hazardScaling = 2f;
                        }
                        if (component.currentStance == 2)
                        {
                            GetComponent<Rigidbody2D>().velocity *= -2f;
                        }
                        else if (!component.stickingFriction)
                        {
                            component.ApplyAttack(introFrames, 3, hazardScaling, col.relativeVelocity.magnitude, GetComponent<Rigidbody2D>().velocity, thrower, false);
                        }
                    }
                }
            }
            TakeDamage(Mathf.CeilToInt(num / 1000f));
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == 15)
        {
            int num = 0;
            GameObject gameObject = col.gameObject;
            if ((bool)gameObject.GetComponent<EnergyFormBase>())
            {
                num = gameObject.GetComponent<EnergyFormBase>().forceGrade;
                TakeDamage(num);
            }
        }
        else if ((bool)col.gameObject.GetComponent<EnviroExplosionScript>())
        {
            int damAmount = Random.Range(4, 7);
            TakeDamage(damAmount);
        }
    }

    private IEnumerator DamageCooldown()
    {
        damageCooling = true;
        yield return new WaitForSeconds(0.5f);
        damageCooling = false;
    }

    public void TakeDamage(int damAmount)
    {
        if (!damageCooling)
        {
            StartCoroutine(DamageCooldown());
            hitPoints -= damAmount;
            if (hitPoints > 0)
            {
                if (hitPoints <= 4)
                {
                    StartFire();
                }
                myAnim.SetFloat("HP", hitPoints);
            }
            else
            {
                Explode();
            }
        }
    }

    private void StartFire()
    {
        if (!onFire)
        {
            onFire = true;
            StartCoroutine("FireDamage");
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (hitPoints <= 4)
        {
            SteadyBeetCon component = col.transform.root.GetComponent<SteadyBeetCon>();
            if (component != null && col.gameObject.layer != 23 && col.gameObject.layer != 15 && !component.statusActive[0])
            {
                component.SetStatusFire(Random.Range(2f, 5f), component);
            }
        }
    }

    public void Explode()
    {
        int num = Random.Range(8, 13);
        int num2 = 0;
        SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxFruitSplat);
        for (; num2 < num; num2++)
        {
            DeathShard();
        }
        GameObject gameObject = null;
        GameObject gameObject2 = null;
        if (isTruck)
        {
            gameObject2 = Object.Instantiate(truckCorpse, base.transform.position + artCenter + new Vector3(0f, 1.75f, 0f), Quaternion.identity);
            gameObject = Object.Instantiate(bigSplosion, base.transform.position + artCenter, Quaternion.identity);
        }
        else
        {
            gameObject2 = Object.Instantiate(carCorpse, base.transform.position + artCenter + new Vector3(0f, 1.75f, 0f), Quaternion.identity);
            gameObject = Object.Instantiate(lilSplosion, base.transform.position + artCenter, Quaternion.identity);
        }
        gameObject.GetComponent<EnviroExplosionScript>().causer = thrower;
        gameObject2.transform.localScale = new Vector3(0f - gameObject2.transform.localScale.x, gameObject2.transform.localScale.y, gameObject2.transform.localScale.z);
        gameObject2.GetComponent<Rigidbody2D>().velocity = myBody.velocity + new Vector2(0f, 50f);
        Object.Destroy(base.gameObject);
    }

    private void DeathShard()
    {
        BitsDancerScript component = Object.Instantiate(deathShard, base.transform.position + artCenter, Quaternion.identity).GetComponent<BitsDancerScript>();
        component.bitColors = myColors;
        component.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000)));
    }
}
