using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene of a normal level: the player, moved by the rocker, touches the items of CurrentSession;
/// the touches and the session targets end the level.
/// </summary>
public class lgame : sceneBase
{
    public GameObject playerPFB;
    public rocker m_rocker;
    public normal_top_panel m_topPanel;

    protected Transform m_transform;
    protected lgamePlayer m_player;
    protected lGameObject[] m_objects;
    protected List<string> m_triggerIds = new List<string>();

    protected sesstionNormalData m_currentSession;
    /// <summary>
    /// Assigning the session also copies its fade settings onto the scene.
    /// </summary>
    public sesstionNormalData CurrentSession
    {
        set
        {
            m_currentSession = value;
            if (m_currentSession != null)
            {
                m_bFadeIn = m_currentSession.sceneFadeIn;
                m_bFadeOut = m_currentSession.sceneFadeOut;
                m_fFadeInTime = m_currentSession.sceneFadeInTime;
                m_fFadeOutTime = m_currentSession.sceneFadeOutTime;
            }
        }
        get
        {
            return m_currentSession;
        }
    }

    public lgamePlayer CurrentPlayer
    {
        get
        {
            return m_player;
        }
    }

    /// <summary>
    /// The ids of the touched items in order, joined by ",".
    /// </summary>
    public string TriggerIdData
    {
        get
        {
            return string.Join(",", m_triggerIds.ToArray());
        }
    }

    protected override void sceneStart()
    {
        // The session (and with it the fade settings) is taken before the fade-in starts.
        lgameManager.instance().LGame = this;
        base.sceneStart();
        m_transform = gameObject.transform;

        lgameDatas.Instance.initGameBg(m_currentSession.gameBgImage);
        soundManager.StartBgMusic(m_currentSession.gameBgMusic, -1);
        m_topPanel.setIcon(m_currentSession.icon);
        m_topPanel.setTitle(m_currentSession.title);

        // The player's sprite is shown at its pixel size in design units; its collider is sized
        // as ImageItem.updateBoxCollider sizes one.
        m_player = Instantiate(playerPFB).GetComponent<lgamePlayer>();
        Transform pt = m_player.PlayerTransform;
        pt.SetParent(m_transform);
        pt.localPosition = new Vector3(m_currentSession.startX, m_currentSession.startY, 0);
        SpriteRenderer sp = pt.GetComponent<SpriteRenderer>();
        sp.sprite = lgameDatas.Instance.getGameIconSprite(m_currentSession.playerImageName);
        Rect re = sp.sprite.textureRect;
        float pu = sp.sprite.pixelsPerUnit;
        float scale = AreaHelp.Instance.gameAreaWidth(re.width) * pu / re.width;
        pt.localScale = new Vector3(scale, scale, 1);
        pt.GetComponent<BoxCollider>().size = new Vector3(re.width / pu, re.height / pu, 0.001f);

        int c = m_currentSession.data.Length;
        m_objects = new lGameObject[c];
        for (int i = 0; i < c; i++)
        {
            sessionItem item = m_currentSession.data[i];
            GameObject pfb = lgameDatas.Instance.ImageObjectPFB;
            if (item.sessionItemType == sessionItem.ItemType.stringItem)
            {
                pfb = lgameDatas.Instance.StringObjectPFB;
            }
            lGameObject obj = Instantiate(pfb).GetComponent<lGameObject>();
            obj.ObjectTransform.SetParent(m_transform);
            obj.m_id = item.id;
            obj.touchAudio = item.touchAudio.Length > 0 ? item.touchAudio : m_currentSession.itemTouchDefaultAudio;
            obj.ObjectSessionItem = item;
            m_objects[i] = obj;
        }

        m_rocker.UseRocker = true;
    }

    protected override void sceneUpdate()
    {
        base.sceneUpdate();
        if (m_sceneStep == config.gameSceneStep.game)
        {
            // moveSpeed is in design units a second.
            float d = m_currentSession.moveSpeed * GameTime.deltaTime;
            Transform pt = m_player.PlayerTransform;
            pt.localPosition = pt.localPosition + new Vector3(AreaHelp.Instance.gameAreaWidth(m_rocker.DirectX * d), AreaHelp.Instance.gameAreaHeight(m_rocker.DirectY * d), 0);

            if (m_currentSession.target != null)
            {
                for (int i = 0; i < m_currentSession.target.Length && m_sceneStep == config.gameSceneStep.game; i++)
                {
                    if (m_currentSession.target[i].update(this) == 1)
                    {
                        break;
                    }
                }
            }
        }
    }

    public void playerOnTriggerItem(lGameObject obj)
    {
        if (m_sceneStep != config.gameSceneStep.game)
        {
            return;
        }
        sessionItem item = obj.ObjectSessionItem;
        if (item.touchResult == sessionTarget.Result.untouchable)
        {
            return;
        }
        soundManager.playEffect(obj.touchAudio, 1);
        // The same item touched again in a row (another of its characters) is recorded once and
        // adds its text once.
        if (m_triggerIds.Count == 0 || m_triggerIds[m_triggerIds.Count - 1] != obj.m_id)
        {
            m_triggerIds.Add(obj.m_id);
            if (item.sessionItemType == sessionItem.ItemType.stringItem)
            {
                m_topPanel.addNote(((sessionStringItem)item).text);
            }
        }
        switch (item.touchResult)
        {
            case sessionTarget.Result.sucess:
                GameFinish(callType.success, item.touchResultArgv);
                break;
            case sessionTarget.Result.failed:
                GameFinish(callType.failed, item.touchResultArgv);
                break;
            case sessionTarget.Result.session:
                GameFinish(callType.startGame, item.touchResultArgv);
                break;
            case sessionTarget.Result.resetPlayer:
                m_player.PlayerTransform.localPosition = new Vector3(m_currentSession.startX, m_currentSession.startY, 0);
                break;
        }
    }

    /// <summary>
    /// The ids of the items whose position is outside areaRect, joined by ",".
    /// </summary>
    public string checkOutArea()
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < m_objects.Length; i++)
        {
            Vector3 p = m_objects[i].ObjectTransform.position;
            if (!m_currentSession.areaRect.Contains(new Vector2(p.x, p.y)))
            {
                ids.Add(m_objects[i].m_id);
            }
        }
        return string.Join(",", ids.ToArray());
    }

    protected override void sceneDestory()
    {
        base.sceneDestory();
        lgameManager.instance().LGame = null;
    }
}
