/*
 * Shared base for image and text items: it holds name, size, position, depth, scale and alpha plus
 * a bit mask recording which of them were set, and each setter ORs its pro_flag bit while the
 * matching Changed property tests it. initData parses comma-separated pairs with the invariant
 * culture, so the decimal point is always '.', and builds an optional effect list. UI objects
 * added at run time through setTargetUIItem are what subclasses forward input to; copies duplicate
 * the values, the mask and cloned effects but start with an empty target list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

public class storyUIItem : storyDelayItem {

	//显示图像/文字 item 
	public enum pro_flag {
		/// <summary>
		/// Values are bit positions in m_changeFlag, so their order fixes each flag's bit; the
		/// fourteen used fit in an int.
		/// </summary>
		base_name=0,
		base_size,
		base_pos,
		base_depth,
		base_scale,
		base_alpha,
		image_FileName,
		str_text,
		str_showType,
		str_alignment,
		str_MultipleLine,
		str_fontSize,
		str_fontStyle,
		str_color
	};

	/// <summary>
	/// e.g. setPos then setAlpha sets bits 2 and 5, giving 36.
	/// </summary>
	protected int			m_changeFlag;
	
	protected string 		m_name = string.Empty;
	
	/// <summary>
	/// Starting values kept when the JSON has no size, scale or alpha: 100 by 100, scale 1, fully
	/// opaque.
	/// </summary>
	protected float			m_width=100;
	protected float 		m_height=100;
	
	protected float			m_posX;
	protected float			m_posY;
	
	protected int			m_depth;
	
	protected float			m_scaleX=1;
	protected float			m_scaleY=1;
	
	protected float			m_alpha=1;
	
	public int				m_effectCount;
	public storyBaseEffect[]	m_effects;
	
	/// <summary>
	/// Filled at run time and never copied, so a clone begins with no targets.
	/// </summary>
	protected List<UIBaseItem> m_targetUIItem = new List<UIBaseItem>();

	public storyUIItem() {
	}
	
	public storyUIItem( storyUIItem other) : base(other) {
		// The mask is copied so a clone reports the same fields as given.
		m_changeFlag = other.m_changeFlag;
		m_name = other.itemName;

		
		m_width = other.width;
		m_height = other.height;

		m_posX = other.posX;
		m_posY = other.posY;

		m_depth = other.depth;

		m_scaleX = other.scaleX;
		m_scaleY = other.scaleY;
		
		m_alpha = other.Alpha;

		// Each non-null effect is cloned; null slots stay null and the count is kept.
		if( other.m_effects != null ) {
			m_effectCount = other.m_effectCount;
			
			m_effects = new storyBaseEffect[other.m_effects.Length];
			for(int i=0,length=other.m_effects.Length;i<length;i++) {
				if( other.m_effects[i] != null ) {
					m_effects[i] = other.m_effects[i].clone();
				}
			}
		}
	}
	

	public override storyBaseItem clone() {
		return new storyUIItem(this);
	}
	
	public override void initData( JsonData jsData, bool onlyProcessExitKey = false) {
		base.initData(jsData, onlyProcessExitKey);
		
		if( litJson.have(jsData, "name" ) ) {
			setName( (string)jsData["name"] );
		}
		
		if( litJson.have(jsData, "size" )) {
			string s = (string)jsData["size"];
			// "w,h" needs both parts, or ss[1] throws; the same holds for "pos" and "scale".
			string[] ss = s.Split(new char[]{','});
			setSize(float.Parse(ss[0], CultureInfo.InvariantCulture),float.Parse(ss[1], CultureInfo.InvariantCulture));
		}
		
		if( litJson.have(jsData, "pos" ) ) {
			string s = (string)jsData["pos"];
			string[] ss = s.Split(new char[]{','});
			setPos(float.Parse(ss[0], CultureInfo.InvariantCulture),float.Parse(ss[1], CultureInfo.InvariantCulture));
		}
		
		if( litJson.have(jsData, "depth" ) ) {
			setDepth( int.Parse( (string)jsData["depth"] ) );
		}
		
		if( litJson.have(jsData, "scale" ) ) {
			string s = (string)jsData["scale"];
			string[] ss = s.Split(new char[]{','});
			setScale(float.Parse(ss[0], CultureInfo.InvariantCulture),float.Parse(ss[1], CultureInfo.InvariantCulture));			
		}
		
		if( litJson.have(jsData, "effect" ) ) {
			initEffects(jsData["effect"]);
		}
		
		if( litJson.have(jsData, "alpha" ) ) {
			// Alpha is given as 0 to 255 and stored as 0 to 1; "128" gives about 0.502.
			setAlpha(float.Parse((string)jsData["alpha"], CultureInfo.InvariantCulture)/255);
		}
	}
	
	public void initEffects( JsonData jsData ) {
		// Effects are packed the same way as in the add effect item: non-null ones first, counted
		// by m_effectCount.
		int cnt = jsData.Count;
		m_effects = new storyBaseEffect[cnt];
		m_effectCount = 0;
		for( int i=0; i<cnt;i++ ) {
			storyBaseEffect effect = sessionDescription.instance().createStoryEffect(jsData[i]);			
			if( effect != null ) {
				m_effects[m_effectCount++] = effect;
			}
		}
	}
	
	public string itemName {
		get { return m_name; }
	}
	
	public float width {
		get { return m_width; }
	}
	
	public float height {
		get { return m_height; }
	}
	
	public float posX {
		get { return m_posX; }
	}
	
	public float posY {
		get { return m_posY; }
	}
	
	public int depth {
		get { return m_depth; }
	}
	
	public float scaleX {
		get { return m_scaleX; }
	}
	
	public float scaleY {
		get { return m_scaleY; }
	}
	
	public float Alpha {
		get { return m_alpha; }
	}
	
	public void setName( string name ) {
		m_name = name;
		m_changeFlag |= 1 << (int)pro_flag.base_name;
	}
	
	public bool nameChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_name))>0;}
	}
	
	public void setSize( float w, float h) {
		m_width = w;
		m_height = h;
		m_changeFlag |= 1 << (int)pro_flag.base_size;
	}
		
	public bool sizeChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_size))>0;}
	}
	
	public void setPos( float x, float y) {
		m_posX = x;
		m_posY = y;
		m_changeFlag |= 1 << (int)pro_flag.base_pos;
	}
	
	public bool posChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_pos))>0;}
	}
	
	public void setDepth( int d ) {
		m_depth = d;
		m_changeFlag |= 1 << (int)pro_flag.base_depth;
	}
	
	public bool depthChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_depth))>0;}
	}
	
	public void setScale( float x, float y ) {
		m_scaleX = x;
		m_scaleY = y;
		m_changeFlag |= 1 << (int)pro_flag.base_scale;
	}
	
	public bool scaleChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_scale))>0;}
	}
	
	public void setAlpha( float a ) {
		m_alpha = a;
		m_changeFlag |= 1 << (int)pro_flag.base_alpha;
	}
	
	public bool alphaChanged {
		get { return (m_changeFlag&(1<<(int)pro_flag.base_alpha))>0;}
	}

	public virtual void setTargetUIItem( UIBaseItem item ) {
		// Appends without checking, so adding the same object twice makes it receive forwarded
		// calls twice.
		m_targetUIItem.Add(item);
	}
}
