/*
 * Drives a note-playing enemy that damage cannot kill: isAlive is always true and healthLeft
 * always reads 100. Start chooses a skin and a sound from note. PlayNote makes it hop and squash
 * while a note sprite drifts up and fades, and TakeDamage only reacts visually and broadcasts
 * ENEMY_HIT. Kill knocks it off as a physics body, and Update destroys it once it falls below y 0.
 */
using UnityEngine;
using Spine;
using System;
using Holoville.HOTween;

public class SimonEnemy : EnemyBehaviour, IHittable {
    public SkeletonAnimation skeleton;
    public EnemyDef.EnemyTypes type;
    public int note;

    private float lastHitTime;
    private Vector3 initialPosition;
    private string soundEffect;

    public override bool isAlive {
        get { return true; }
    }

    public float totalHealth {
        get;
        set;
    }

    public float healthLeft {
        // The setter discards the value, so health never changes.
        get { return 100; }
        set { }
    }

    #region Init
    protected override void Awake() {
        base.Awake();   // MUST be the first line

        skeleton = GetComponent<SkeletonAnimation>();
    }

    // Use this for initialization
    void Start() {
        initialPosition = transform.position;

        skeleton.skeleton.SetSkin(string.Format("GRUNT SUIT {0}", note));

        skeleton.skeleton.SetToSetupPose();
        
        skeleton.state.SetAnimation(0, "idle", true);
        // Every later animation start resets the skeleton to its setup pose.
        skeleton.state.Start += OnAnimationStart;

        soundEffect = string.Format("simon{0}", note);
    }
    #endregion

    #region Flow
    void Update() {
        if (transform.position.y < 0)
            Destroy(gameObject);
    }
    
    public void Kill(int fallDirection = -1) {
        // The default of -1 picks left or right at random; 1 gives force (120, 320) and torque 8,
        // while 0 would push straight up.
        if (fallDirection == -1)
            fallDirection = (UnityEngine.Random.value < 0.5 ? 1 : -1);

        skeleton.skeleton.SetToSetupPose();

        if (skeleton.skeleton.data.FindAnimation("death") != null)
            skeleton.state.SetAnimation(0, "death", false);

        // A trigger collider and a dynamic body let it fall through the scene.
        collider2D.isTrigger = true;
        rigidbody2D.isKinematic = false;
        rigidbody2D.AddForce(new Vector2(fallDirection * 120, 320));
        rigidbody2D.AddTorque(fallDirection * 8);

        Messenger<GameObject>.Broadcast("ENEMY_KILLED", gameObject);
    }
    #endregion

    #region Damage
    public void TakeDamage(float damage, GameObject originatingObject, Collision2D collision = null) {
        // Hits within 0.2 s of the previous one are ignored.
        if (Time.time - lastHitTime < 0.2f)
            return;
        lastHitTime = Time.time;

        // Stops any running tween on this transform, such as PlayNote's, before the squash starts.
        HOTween.Kill(transform);
        // Squashes to 1.2 by 0.8 and back once; the completion handler then snaps the scale to
        // exactly 1.
        HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.2f, 0.8f, 1), false).Loops(2, LoopType.YoyoInverse).Ease(EaseType.EaseOutBack).OnComplete(ScaleTweenComplete));

        skeleton.skeleton.SetToSetupPose();
        if (skeleton.skeleton.data.FindAnimation("hit") != null) {
            skeleton.state.SetAnimation(0, "hit", false);
            skeleton.state.AddAnimation(0, "idle", true, 0.3f);
        }

        GameObject notesPS = Instantiate(Resources.Load("Particles/NotesPS")) as GameObject;
        notesPS.transform.position = transform.position + new Vector3(0, 0.8f);

        Messenger<GameObject, GameObject, float>.Broadcast("ENEMY_HIT", gameObject, originatingObject, damage);
    }

    public void PlayNote() {
        SoundManager.PlayEffect(soundEffect, 1, 0.0f, 1);

        HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.2f, 0.8f, 1), false).Loops(2, LoopType.YoyoInverse).Ease(EaseType.EaseOutBack).Delay(0.2f).OnComplete(ScaleTweenComplete));
        // Hops 0.7 above initialPosition and back while the squash, delayed 0.2 s, plays; both
        // handlers restore the exact scale and position afterward.
        HOTween.To(transform, 0.2f, new TweenParms().Prop("position", initialPosition + new Vector3(0, 0.7f), false).Loops(2, LoopType.YoyoInverse).Ease(EaseType.EaseOutSine).OnComplete(PositionTweenComplete));

        skeleton.skeleton.SetToSetupPose();
        if (skeleton.skeleton.data.FindAnimation("hit") != null) {
            skeleton.state.SetAnimation(0, "hit", false);
            skeleton.state.AddAnimation(0, "idle", true, 0.3f);
        }

        GameObject noteObject = Instantiate(Resources.Load(string.Format("Actors/MiscObjects/note_simon{0}", note))) as GameObject;
        noteObject.transform.position = transform.position + new Vector3(-1, 1);
        // A relative move, so the note drifts 1 unit up over 1 s while fading to transparent.
        HOTween.To(noteObject.transform, 1, new TweenParms().Prop("position", new Vector3(0, 1), true));
        HOTween.To(noteObject.GetComponent<tk2dSprite>(), 1, new TweenParms().Prop("color", new Color(0, 0, 0, 0)));
    }

    /// <summary>
    /// Plays the sound only, with no animation.
    /// </summary>
    public void PlayNoteSound() {
        SoundManager.PlayEffect(soundEffect, 1, 0.0f, 1);
    }
    #endregion

    #region Events
    private void ScaleTweenComplete(TweenEvent data) {
        transform.localScale = new Vector3(1, 1, 1);
    }

    private void PositionTweenComplete(TweenEvent data) {
        transform.position = initialPosition;
    }
    
    public void OnAnimationStart(object sender, StartEndArgs e) {
        skeleton.skeleton.SetToSetupPose();
    }
    #endregion

    #region Behaviors
    private void OnBecameVisible() {
        // Turns the collider solid and re-enables this component whenever the enemy comes on
        // screen.
        collider2D.isTrigger = false;
        enabled = true;
    }
    #endregion
}
