/*
 * Base behaviour for a scene object built from child items that can jump, rotate, scale and fade.
 * Setting session data through ObjectSessionItem runs initData. initData places the object, turns
 * every child effect off, re-enables those listed in inerEffects and applies the starting alpha
 * from per-object effects. Subclasses create the children and pass each through initInerObject.
 * Each frame, updateObject runs the object's own effects, some of which use the current player's
 * distance to the object or its nearest child. The object also reports triggers to the game
 * manager and can show a lock sprite.
 */
using UnityEngine;


public class lGameObject : MonoBehaviour
{
    /// <summary>
    /// These delays are static and shared by every instance; setInerJump assigns m_inerJumpDelay,
    /// which changes the stagger for all objects.
    /// </summary>
    public static float m_inerJumpDelay = 0.3f;
    public static float m_inerRotateDelay = 0.3f;
    public static float m_inerScaleDelay = 0.3f;
    public static float m_inerAlphaDelay = 0.3f;

    [HideInInspector]
    public string m_id;

    public GameObject lockPFB;
    protected Transform m_lock;
    /// <summary>
    /// Children created by subclasses. ObjectAlpha, the effect setters and the distance checks all
    /// iterate this array, and removeAllInerObject destroys and clears it.
    /// </summary>
    protected Transform[] m_inerObject;


    protected float m_inerScaleZ = 0;

    protected float m_inerAlphaMin = 0f;

    /// <summary>
    /// Cached transform, filled lazily by ObjectTransform.
    /// </summary>
    protected Transform m_transhform;

    protected sessionItem m_itemData;

    protected bool m_actived = true;

    protected string m_touchAudio = "";

    public string touchAudio
    {
        get
        {
            return m_touchAudio;
        }set
        {
            m_touchAudio = value;
        }
    }

    protected float m_alpha = 1;

    /// <summary>
    /// These child effect settings are defaults; initData turns every effect flag off before
    /// applying session effects, and initInerObject copies the current values to each new child.
    /// </summary>
    protected bool m_inerJump = true;
    protected float  m_inerJumpSpeed = 3;
    protected float  m_inerJumpDuration = 1;

    protected bool m_inerRotate = true;
    protected float m_inerRotationX = 90;
    protected float  m_inerRotationY = 100;
    protected float  m_inerRotationZ = 110;

    protected bool m_inerScale = true;
    protected float m_inerScaleX = 1;
    protected float  m_inerScaleY = 1;
    protected float  m_inerScaleMax = 2;
    protected float  m_inerScaleMin = 0.5f;

    protected bool  m_inerAlpha = true;
    protected float  m_inerAlphaMax = 255f;
    protected float  m_inerAlphaSpeed = 200;


    virtual public float ObjectAlpha
    {
        get
        {
            return m_alpha;
        }
        // Setting alpha passes the value to every child and to the lock sprite.
        set
        {
            m_alpha = value;
			// Each child must carry an lInerItem component, or GetComponent returns null and the
			// assignment throws. The lock keeps its own color and takes only the new alpha.
			if (m_inerObject != null && m_inerObject.Length > 0) {
				for (int i = 0; i < m_inerObject.Length; i++) {
					m_inerObject [i].GetComponent<lInerItem> ().ControlAlpha = value;
				}
			}
			if (m_lock != null) {
				Color c = m_lock.GetComponent<SpriteRenderer> ().color;
				m_lock.GetComponent<SpriteRenderer> ().color = new Color (c.r, c.g, c.b, m_alpha);
			}
        }
    }

    public Transform ObjectTransform
    {
        get
        {
            if (m_transhform == null)
            {
                m_transhform = gameObject.transform;
            }
            return m_transhform;
        }
    }

    public sessionItem ObjectSessionItem
    {
        get
        {
            return m_itemData;
        }
        // Assigning session data runs initData at once, and subclasses extend initData to rebuild
        // their children.
        set
        {
            m_itemData = value;
            initData();
        }
    }

    virtual protected void initData()
    {
        ObjectTransform.localPosition = new Vector3(m_itemData.posX, m_itemData.posY, 0);

        // All four child effects are cleared first, so only the types listed in inerEffects end up
        // enabled.
        m_inerJump = false;
        m_inerScale = false;
        m_inerRotate = false;
        m_inerAlpha = false;
        ObjectTransform.localRotation = Quaternion.Euler(m_itemData.r);
        ObjectTransform.localScale = m_itemData.s;
        m_alpha = m_itemData.alpha;

        if (m_itemData.inerEffects!=null && m_itemData.inerEffects.Length>0)
        {
            int ol = m_itemData.inerEffects.Length;
            for(int i=0;i<ol;i++)
            {
                itemEffect ef = m_itemData.inerEffects[i];
                switch(ef.Type)
                {
                    case itemEffect.EffectType.jump:
                        // Jump passes the shared static stagger, which setInerJump writes back
                        // unchanged.
                        setInerJump(true, ef.JumpEffectSpeed, ef.JumpEffectDuration, m_inerJumpDelay);
                    break;
                    case itemEffect.EffectType.scale:
                         setIInerScale(true, ef.ScaleEffectSpeedX, ef.ScaleEffectSpeedY, ef.ScaleEffectSpeedZ, ef.ScaleEffectMax, ef.ScaleEffectMin);
                    break;
                    case itemEffect.EffectType.rotation:
                         setInerRotate(true, ef.RotateEffectSpeedX, ef.RotateEffectSpeedY, ef.RotateEffectSpeedZ);
                    break;
                    case itemEffect.EffectType.alpha:
                         setInerAlpha(true, ef.AlphaEffectMin, ef.AlphaEffectMax, ef.AlphaEffectSpeed);
                    break;
                }
            }
        }

        if (m_itemData.effects != null && m_itemData.effects.Length > 0)
        {
            int ol = m_itemData.effects.Length;
            for (int i = 0; i < ol; i++)
            {
                itemEffect ef = m_itemData.effects[i];
                switch (ef.Type)
                {
                                        // Only alphaDistance is acted on here, setting the
                                        // starting alpha from AlpahDistanceA0; effects are stepped
                                        // per frame in updateEffect.
                                        case itemEffect.EffectType.alphaDistance:
                         ObjectAlpha =  ef.AlpahDistanceA0;
                    break;
                }
            }
        }
    
    }

    /// <summary>
    /// Start delegates to the virtual startObject, which ImageObject and StringObject override to
    /// build default children.
    /// </summary>
    void Start()
    {
        startObject();
    }
    virtual public void startObject()
    {

    }

    /// <summary>
    /// Update delegates to the virtual updateObject so subclasses can extend the per-frame work.
    /// </summary>
    void Update()
    {
        updateObject();
    }
    virtual public void updateObject()
    {
        if (m_itemData != null && this.gameObject.activeSelf)
        {
            if (m_itemData.effects != null && m_itemData.effects.Length > 0)
            {
                int ol = m_itemData.effects.Length;
                for (int i = 0; i < ol; i++)
                {
                    updateEffect(m_itemData.effects[i]);
                }
            }
        }
    }
    protected void updateEffect(itemEffect effect)
    { 
         switch(effect.Type)
         {
             case itemEffect.EffectType.move:
              effect.updateMove(ObjectTransform);
             break;
             case itemEffect.EffectType.scale:
              effect.updateScale(ObjectTransform);
             break;
             case itemEffect.EffectType.rotation:
              effect.updateRotation(ObjectTransform);
             break;
             case itemEffect.EffectType.alpha:
              effect.updateAlpha(this);
             break;
             case itemEffect.EffectType.alphaDistance:
             try
             {
                 // Distance is the smaller of the player's distance to this object and to any
                 // child. An object 10 away with a child 4 away gives 4. Any exception in the
                 // lookup or the update is caught and ignored.
                 Transform playerT = lgameManager.instance().LGame.CurrentPlayer.PlayerTransform;
                 float dis = Vector3.Distance(playerT.position, ObjectTransform.position);
                 if (m_inerObject != null && m_inerObject.Length > 0)
                 {
                     for (int i = 0; i < m_inerObject.Length; i++)
                     {
                         if (m_inerObject[i]!= null)
                         {
                             float d2 = Vector3.Distance(playerT.position, m_inerObject[i].position);
                             if (d2 < dis)
                             {
                                 dis = d2;
                             }
                         }
                     }
                 }
                 effect.updateAlphaDistance(this, dis);
             }
             catch(System.Exception)
             {
             }
             break;
             case itemEffect.EffectType.minDistance:
              // Same nearest-point search, but it also keeps the position of the nearest child,
              // starting from the object's own position. Unlike alphaDistance, exceptions here are
              // not caught.
              Vector3 po = ObjectTransform.position;
              Transform playerT2 = lgameManager.instance().LGame.CurrentPlayer.PlayerTransform;
              float dis3 = Vector3.Distance(playerT2.position, ObjectTransform.position);
              if (m_inerObject != null && m_inerObject.Length > 0)
              {
                  for (int i = 0; i < m_inerObject.Length; i++)
                  {
                      if (m_inerObject[i] != null)
                      {
                          float d3 = Vector3.Distance(playerT2.position, m_inerObject[i].position);
                          if (d3 < dis3)
                          {
                              dis3 = d3;
                              po = m_inerObject[i].position;
                          }
                      }
                  }
              }
              effect.updateDistance(ObjectTransform, po, playerT2.position);
              break;
         }
    }

    virtual protected void initInerObject(lInerItem obj, int index)
    {
        // The child gets its parent link, the current alpha and every effect setting. Jump delay
        // grows with index so children jump in sequence; index 3 at 0.3 starts at 0.9. Rotation,
        // scale and alpha each get a random offset of 0 to 99 percent of their delay.
        obj.parentObject = this;
        obj.ControlAlpha = m_alpha;

        obj.setJumpEffect(m_inerJump, m_inerJumpSpeed, m_inerJumpDuration, index * m_inerJumpDelay);
        obj.setRotationEffect(m_inerRotate, m_inerRotationX, m_inerRotationY, m_inerRotationZ, Random.Range(0, 100) * m_inerRotateDelay / 100);
        obj.setScaleEffect(m_inerScale, m_inerScaleX, m_inerScaleY, m_inerScaleZ, m_inerScaleMax, m_inerScaleMin, Random.Range(0, 100) * m_inerScaleDelay / 100);
        obj.setAlphaEffect(m_inerAlpha, m_inerAlphaSpeed, m_inerAlphaMin, m_inerAlphaMax, Random.Range(0, 100) * m_inerAlphaDelay / 100);
    }

    protected void removeAllInerObject()
    {
        if (m_inerObject != null)
        {
            int ol = m_inerObject.Length;
            for (int i = 0; i < ol; i++)
            {
                if (m_inerObject[i] != null)
                {
                    // Entries are nulled before the array is dropped. Unity runs Destroy at the
                    // end of the frame, so the old children still exist until then.
                    Destroy((m_inerObject[i]).gameObject);
                    m_inerObject[i] = null;
                }
            }
            m_inerObject = null;
        }
    }
    /// <summary>
    /// Each setter stores the settings for children created later and pushes them to the existing
    /// ones. The jump delay written here is the static value shared by all objects.
    /// </summary>
    protected void setInerJump(bool enabled,float speed,float duration,float delay)
    {
        m_inerJump = enabled;
        m_inerJumpSpeed = speed;
        m_inerJumpDuration = duration;
        m_inerJumpDelay = delay;

        if (m_inerObject != null && m_inerObject.Length > 0)
        {
            for (int i = 0; i < m_inerObject.Length; i++)
            {
                m_inerObject[i].GetComponent<lInerItem>().setJumpEffect(m_inerJump, m_inerJumpSpeed, m_inerJumpDuration, i * m_inerJumpDelay);
            }
        }
    }
    protected void setInerRotate(bool enabled, float speedx, float speedy, float speedz)
    {
        m_inerRotate = enabled;
        m_inerRotationX = speedx;
        m_inerRotationY = speedy;
        m_inerRotationZ = speedz;

        if (m_inerObject != null && m_inerObject.Length > 0)
        {
            for (int i = 0; i < m_inerObject.Length; i++)
            {
                m_inerObject[i].GetComponent<lInerItem>().setRotationEffect(m_inerRotate, m_inerRotationX, m_inerRotationY, m_inerRotationZ, Random.Range(0, 100) * m_inerRotateDelay / 100);
            }
        }
    }
    protected void setIInerScale(bool enabled, float speedx, float speedy, float speedz, float max, float min)
    {
        // Same store-and-push pattern, with a new random start offset for each child.
        m_inerScale = enabled;
        m_inerScaleX = speedx;
        m_inerScaleY = speedy;
        m_inerScaleZ = speedz;
        m_inerScaleMax = max;
        m_inerScaleMin = min;

        if (m_inerObject != null && m_inerObject.Length > 0)
        {
            for (int i = 0; i < m_inerObject.Length; i++)
            {
                m_inerObject[i].GetComponent<lInerItem>().setScaleEffect(m_inerScale, m_inerScaleX, m_inerScaleY, m_inerScaleZ, m_inerScaleMax, m_inerScaleMin, Random.Range(0, 100) * m_inerScaleDelay / 100);
            }
        }
    }
    protected void setInerAlpha(bool enabled, float min, float max, float speed)
    {
        m_inerAlpha = enabled;
        m_inerAlphaMin = min;
        m_inerAlphaMax = max;
        m_inerAlphaSpeed = speed;

        if (m_inerObject != null && m_inerObject.Length > 0)
        {
            for (int i = 0; i < m_inerObject.Length; i++)
            {
                m_inerObject[i].GetComponent<lInerItem>().setAlphaEffect(m_inerAlpha, m_inerAlphaSpeed, m_inerAlphaMin, m_inerAlphaMax, Random.Range(0, 100) * m_inerAlphaDelay / 100);
            }
        }
    }

    public void onTrigger()
    {
        // Inactive objects do not report triggers to the game manager.
        if (this.gameObject.activeSelf)
        {
            lgameManager.instance().LGame.playerOnTriggerItem(this);
        }
    }

    public void setLocked(bool b)
    {
        // The lock is created once, on the first call with true and only if a prefab is set; later
        // calls only toggle it. A call with false before the lock exists creates nothing.
        if (m_lock == null)
        {
            if (b)
            {
                if(lockPFB !=  null)
                {
                    m_lock = (Instantiate(lockPFB) as GameObject).transform;
                    m_lock.SetParent(gameObject.transform);
                    m_lock.localPosition = new Vector3(0, 0, 0);
                    m_lock.localRotation = Quaternion.Euler(0, 0, 0);

                    SpriteRenderer sp = m_lock.GetComponent<SpriteRenderer>();
                    // Scale is the game-area height for the sprite's pixel height, times 100,
                    // divided by that pixel height, and it applies to X and Y alike.
                    float scale = sp.sprite.rect.height;
                    float size = AreaHelp.Instance.gameAreaHeight(sp.sprite.rect.height) * 100;
                    m_lock.localScale = new Vector3(size / scale, size / scale);
                }
            }
            
        }
        if (m_lock != null)
        {
            m_lock.gameObject.SetActive(b);
        }
    }
}
