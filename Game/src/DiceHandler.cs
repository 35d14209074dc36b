/*
 * Throws a physics die from a mouse swipe or a delayed random push, then reports the rolled value
 * to whichever game manager is active. Every throw goes through OnClick, which enables gravity,
 * applies force and torque and closes input. Update then waits until the rigidbody is exactly at
 * rest and 0.2 seconds have passed before it sends the static dicePoint, which the DicePoints face
 * triggers keep writing. The canClickable and isApplied flags together make each throw report
 * once. A separate coroutine keeps posting the die's local transform to a web endpoint.
 */
using System;
using System.Collections;
using UnityEngine;

public class DiceHandler : MonoBehaviour
{
    private void Awake()
    {
        // A second DiceHandler waking later would replace this static reference.
        DiceHandler.instance = this;
    }

    private void Start()
    {
        this.defaultPosition = base.transform.position;
        this.defaultRotation = base.transform.eulerAngles;
        // Update reads rig every frame, so this object needs a Rigidbody.
        this.rig = base.GetComponent<Rigidbody>();
        this.applyTime = Time.time;
    }

    private void Update()
    {
        // At scene start canClickable is true, so nothing is reported before the first throw;
        // after OnClick all four conditions must hold at once.
        if (this.rig.velocity.magnitude == 0f && !this.isApplied && Time.time > this.applyTime + this.nextTimeToApply && !this.canClickable)
        {
            base.GetComponent<AudioSource>().Stop();
            // Set before reporting so later frames at rest do not report the same throw again.
            this.isApplied = true;
            this.ApplyMoveToPlayer();
        }
        if (this.canClickable)
        {
            this.Swipe();
        }
    }

    /// <summary>
    /// If both managers exist both receive the value; if neither exists the value goes nowhere.
    /// </summary>
    private void ApplyMoveToPlayer()
    {
        if (GameManagerOffline.instance)
            GameManagerOffline.instance.ApplyMoveToPlayer(DiceHandler.dicePoint);
        if (GameManagerOnline.instance)
            GameManagerOnline.instance.ApplyMoveToPlayer(DiceHandler.dicePoint);
    }

    public bool CanClickable
    {
        get
        {
            return this.canClickable;
        }
        set
        {
            this.canClickable = value;
        }
    }

    public void OnClickByComputer()
    {
        // The throw happens 0.55 s later and only if input is still open at that moment.
        base.Invoke("ClickWithDelay", 0.55f);
    }

    private void ClickWithDelay()
    {
        if (this.canClickable)
        {
            // Random.Range with ints excludes the maximum, so each component is between -200 and
            // 199.
            this.OnClick(new Vector2(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-200, 200)));
        }
    }

    public void ChangeColorTo(int playerNo)
    {
        // Renderer.materials hands back an array that is edited and then assigned back; slot 0
        // comes from mat and slot 1 from dotsMat, so the renderer needs two materials and both
        // arrays need an entry at playerNo.
        Material[] materials = base.GetComponent<Renderer>().materials;
        materials[0] = this.mat[playerNo];
        materials[1] = this.dotsMat[playerNo];
        base.GetComponent<Renderer>().materials = materials;
    }

    public void ChangePosTo(Vector3 pos)
    {
        base.transform.position = pos;
    }

    public void Swipe()
    {
        if (Input.GetMouseButtonDown(0))
        {
            this.firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButtonUp(0))
        {
            this.secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            this.currentSwipe = new Vector2(this.secondPressPos.x - this.firstPressPos.x, this.secondPressPos.y - this.firstPressPos.y);
            // Only the direction is kept, so the length of the drag does not change the strength
            // of the throw.
            this.currentSwipe.Normalize();
            if (this.currentSwipe.y > 0f && this.currentSwipe.x > -0.5f && this.currentSwipe.x < 0.5f)
            {
            }
            if (this.currentSwipe.y < 0f && this.currentSwipe.x > -0.5f && this.currentSwipe.x < 0.5f)
            {
            }
            if (this.currentSwipe.x < 0f && this.currentSwipe.y > -0.5f && this.currentSwipe.y < 0.5f)
            {
            }
            if (this.currentSwipe.x > 0f && this.currentSwipe.y > -0.5f && this.currentSwipe.y < 0.5f)
            {
            }
            // A tap normalizes to a zero vector and a purely vertical drag has x of 0, so neither
            // throws. Example: dragging from (100,100) to (400,500) gives (300,400), normalized to
            // (0.6,0.8), so force and torque become (240, 0, 320).
            if (this.currentSwipe.x != 0f)
            {
                this.OnClick(new Vector2(this.currentSwipe.x * 400f, this.currentSwipe.y * 400f));
            }
        }
    }

    private void OnClick(Vector2 force)
    {
        base.GetComponent<AudioSource>().Play();
        // Gravity is switched on by the first throw, so the die can hang in place until then.
        if (!this.rig.useGravity)
        {
            this.rig.useGravity = true;
        }
        // Closing input and resetting applyTime and isApplied arms the report check in Update for
        // this throw.
        this.canClickable = false;
        this.applyTime = Time.time;
        // Screen x and y map to world x and z, and the same vector serves as both torque and
        // force.
        this.rig.AddTorque(new Vector3(force.x, 0f, force.y));
        this.rig.AddForce(new Vector3(force.x, 0f, force.y));
        this.isApplied = false;
    }

    private void OnMouseDown()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Right")
        {
        }
    }

    public void UpdatePieceCallBackSelf()
    {
        // The coroutine calls this again when its post finishes, so posting repeats for as long as
        // the object runs coroutines.
        base.StartCoroutine(this.UpdataPieceCallBack());
    }

    private IEnumerator UpdataPieceCallBack()
    {
        // Pipe-delimited labelled values, such as |PositionX|1.5|PositionY|0.2 and so on through
        // RotationZ.
        string st = string.Concat(new object[]
        {
            "|PositionX|",
            base.transform.localPosition.x,
            "|PositionY|",
            base.transform.localPosition.y,
            "|PositionZ|",
            base.transform.localPosition.z,
            "|RotationX|",
            base.transform.localEulerAngles.x,
            "|RotationY|",
            base.transform.localEulerAngles.y,
            "|RotationZ|",
            base.transform.localEulerAngles.z
        });
        this._piececallbackUpdateLink = "http://www.boardgames.example/mobilegames/ludolive/dicecallbackUpdatelink.php";
        WWWForm form = new WWWForm();
        // GameManagerOnline.instance must exist here, since its email is sent with the transform.
        form.AddField("myPost", GameManagerOnline.instance.GetEmail());
        form.AddField("callbackPost", st);
        WWW www = new WWW(this._piececallbackUpdateLink, form);
        yield return www;
        string error = www.error;
        www.Dispose();
        // On error only a log is written; the loop still continues below.
        if (!string.IsNullOrEmpty(error))
        {
            Debug.Log("ConnectionLost");
        }
        this.UpdatePieceCallBackSelf();
        yield break;
    }

    /// <summary>
    /// Latest face value written by the DicePoints triggers; it is static, so every die shares it.
    /// </summary>
    public static int dicePoint;

    /// <summary>
    /// Seconds after a throw before a resting die is reported.
    /// </summary>
    private float nextTimeToApply = 0.2f;

    public static DiceHandler instance;

    private Rigidbody rig;

    private Vector3 defaultRotation;

    private bool isApplied;

    private float applyTime;

    private Vector3 defaultPosition;

    public Material[] mat;

    public Material[] dotsMat;

    private Vector2 firstPressPos;

    private Vector2 secondPressPos;

    private Vector2 currentSwipe;

    [HideInInspector]
    public string _piececallbackUpdateLink = "http://www.boardgames.example/mobilegames/ludolive/dicecallbackUpdatelink.php";

    /// <summary>
    /// Starts true so the first throw is allowed; OnClick clears it, and CanClickable must be set
    /// to reopen input.
    /// </summary>
    private bool canClickable = true;
}
