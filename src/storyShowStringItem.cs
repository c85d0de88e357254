/*
 * Text item that parses text, show type, alignment, line mode, font size, style and colour from
 * JSON, each setter marking its own bit in the change mask. When onlyProcessExitKey is false, a
 * missing show type, font size or colour falls back to story configuration values from lgameDatas;
 * when true, only keys present in the JSON are applied. Click and long-touch calls are forwarded
 * to every target, which must be a UIComplexLabel, and isFinished also waits for each target label
 * to report its text shown.
 */
using UnityEngine;
using System;
using LitJson;
using System.Globalization;

public class storyShowStringItem : storyUIItem {
	
	protected string	m_text;
	protected TextAnchor	m_alignment;
	protected FontStyle 		m_fontStyle;
	/// <summary>
	/// Starting values used when neither the JSON nor the configuration supplies one: show type
	/// "1", size 30, black.
	/// </summary>
	protected string 		m_showType = "1";
	
	protected bool 		m_bMultipleLine = true;
	protected int 		m_fontSize = 30;
	
	protected Color 	m_color = Color.black;
	
	public storyShowStringItem() {
		m_type = StoryItemType.show_string;
	}
	
	/// <summary>
	/// Only the values are copied here; the change mask is copied by the storyUIItem constructor.
	/// </summary>
	public storyShowStringItem( storyShowStringItem other) : base(other) {
		m_text = other.text;
		m_showType = other.showType;
		m_alignment = other.alignment;
		m_bMultipleLine = other.multipleLine;
		m_fontSize = other.fontSize;
		m_fontStyle = other.fontStyle;
		m_color = other.fontColor;
	}
	
	public override storyBaseItem clone() {
		return new storyShowStringItem(this);
	}
	
	public override void initData( JsonData jsData, bool onlyProcessExitKey = false ) {
		base.initData(jsData, onlyProcessExitKey);
		
		if( litJson.have(jsData, "text" )) {
			setText((string)jsData["text"]);
		}
		
		if( litJson.have(jsData, "show" )) {
			setShowType((string)jsData["show"]);
		}
		else if( !onlyProcessExitKey ) {
			string defaultShowType = lgameDatas.Instance.getStoryConfig("textDefaultShowType");
			// An empty configuration value leaves the current show type unchanged.
			if( defaultShowType.Length > 0 ) {
				setShowType( defaultShowType );
			}
		}
		
		if( litJson.have(jsData, "alignment" )) {
			string s = (string)jsData["alignment"];
			// "x,y" with each part 0 to 2; out-of-range parts become 1, so "2,0" gives UpperRight
			// and "5,0" gives UpperCenter. Both parts must be present, or ss[1] throws.
			string[] ss = s.Split(new char[]{','});

            int nx = int.Parse(ss[0]);
            int ny = int.Parse(ss[1]);

            if (nx > 2 || nx < 0) nx = 1;
            if (ny > 2 || ny < 0) ny = 1;

            UnityEngine.TextAnchor align = UnityEngine.TextAnchor.UpperLeft;


            if (nx == 0)
            {
                switch (ny)
                {
                    case 0: align = TextAnchor.UpperLeft; break;
                    case 1: align = TextAnchor.MiddleLeft; break;
                    case 2: align = TextAnchor.LowerLeft; break;
                }
            }
            else if (nx == 1)
            {
                switch (ny)
                {
                    case 0: align = TextAnchor.UpperCenter; break;
                    case 1: align = TextAnchor.MiddleCenter; break;
                    case 2: align = TextAnchor.LowerCenter; break;
                }
            }
            else if (nx == 2)
            {
                switch (ny)
                {
                    case 0: align = TextAnchor.UpperRight; break;
                    case 1: align = TextAnchor.MiddleRight; break;
                    case 2: align = TextAnchor.LowerRight; break;
                }
            }

            setAlignment(align);
		}
		
		if( litJson.have(jsData, "multipleLine" )){
			string s = (string)jsData["multipleLine"]; 
			// "0" turns multi-line off; any other value turns it on.
			if( s == "0" ) {
				setMultipleLine(false);
			}
			else {
				setMultipleLine(true);
			}
		}
		if( litJson.have(jsData, "fontSize" )){
			setFontSize(int.Parse((string)jsData["fontSize"]));
		}
		else if( !onlyProcessExitKey ) {
			
			string defultSize = lgameDatas.Instance.getStoryConfig("textDefaultSize");
			// An empty configuration value keeps size 30.
			if( defultSize.Length > 0 ) {
				setFontSize( int.Parse( defultSize ));
			}
		}
		
		if( litJson.have(jsData, "fontStyle" ) ){
			string s = (string)jsData["fontStyle"];
			// "0" normal, "1" bold, "2" italic, anything else bold and italic.
			if( s == "0" ) {
				setFontStyle( FontStyle.Normal);
			}
			else if( s == "1") {
				setFontStyle( FontStyle.Bold);
			}
			else if( s == "2") {
				setFontStyle( FontStyle.Italic);
			}
			else {
				setFontStyle( FontStyle.BoldAndItalic);
			}
		}
		
		if( litJson.have(jsData, "color")) {
			string s = (string)jsData["color"];
			string[] ss = s.Split(new char[]{','});
			// "r,g,b,a" with each part 0 to 255 divided by 255; e.g. "255,128,0,255" gives (1,
			// 0.502, 0, 1). All four parts are required.
			setFontColor( new Color(float.Parse(ss[0], CultureInfo.InvariantCulture)/255,float.Parse(ss[1], CultureInfo.InvariantCulture)/255,float.Parse(ss[2], CultureInfo.InvariantCulture)/255,float.Parse(ss[3], CultureInfo.InvariantCulture)/255));
		}
		else if( !onlyProcessExitKey ) {
			string c = lgameDatas.Instance.getStoryConfig("textDefaultColor");
			// A null or empty configuration value keeps the current colour.
			if( c != null && c.Length > 0 ) {
				string[] ss = c.Split(new char[]{','});
				setFontColor( new Color(float.Parse(ss[0], CultureInfo.InvariantCulture)/255,float.Parse(ss[1], CultureInfo.InvariantCulture)/255,float.Parse(ss[2], CultureInfo.InvariantCulture)/255,float.Parse(ss[3], CultureInfo.InvariantCulture)/255));
			}
		}
	}
	
	public string text {
		get { return m_text; }
	}
	
	public string showType {
		get { return m_showType; }
	}
	
	public TextAnchor alignment {
		get { return m_alignment; }
	}
	
	public bool multipleLine {
		get { return m_bMultipleLine; }
	}
	
	public int fontSize {
		get { return m_fontSize; }
	}
	
	public FontStyle fontStyle {
		get { return m_fontStyle; }
	}
	
	public Color fontColor {
		get { return m_color; }
	}

	public void setText( string s ) {
		m_text = s;
		// Each setter ORs its pro_flag bit into the mask and the matching Changed property tests
		// it, so a field counts as set even when given its starting value.
		m_changeFlag |= 1 << (int)pro_flag.str_text ;
	}
	public bool textChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_text)) > 0; }
	}
	
	public void setShowType( string s ) {
		m_showType = s;
		m_changeFlag |= 1 << (int)pro_flag.str_showType;
	}
	public bool showTypeChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_showType)) > 0; }
	}
	
	public void setAlignment( TextAnchor a ) {
		m_alignment = a;
		m_changeFlag |= 1 << (int)pro_flag.str_alignment;
	}
	public bool alignmentChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_alignment)) > 0; }
	}
	
	public void setMultipleLine( bool b ) {
		m_bMultipleLine = b;
		m_changeFlag |= 1 << (int)pro_flag.str_MultipleLine;
	}
	public bool multipleLineChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_MultipleLine)) > 0; }
	}
	
	public void setFontSize( int s ) {
		m_fontSize = s;
		m_changeFlag |= 1 << (int)pro_flag.str_fontSize;
	}
	public bool fontSizeChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_fontSize)) > 0; }
	}
	
	public void setFontStyle( FontStyle s ) {
		m_fontStyle = s;
		m_changeFlag |= 1 << (int)pro_flag.str_fontStyle;
	}
	public bool fontStyleChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_fontStyle)) > 0; }
	}
	
	public void setFontColor( Color c ) {
		m_color = c;
		m_changeFlag |= 1 << (int)pro_flag.str_color;
	}
	public bool fontColorChanged {
		get { return (m_changeFlag & (1 << (int)pro_flag.str_color)) > 0; }
	}
	
	public override void clicked() {
		base.clicked();
		
		// Every target is cast to UIComplexLabel, so a target of another type throws an
		// InvalidCastException.
		if( m_targetUIItem.Count > 0 ) {
			for(int i=0;i<m_targetUIItem.Count;i++) {
				((UIComplexLabel)m_targetUIItem[i]).tackPaneClicked();
			}
		}
	}
	
	public override void longTouched() {
		base.longTouched();

		if( m_targetUIItem.Count > 0 ) {
			for(int i=0;i<m_targetUIItem.Count;i++) {
				((UIComplexLabel)m_targetUIItem[i]).tackPanelLongTouched();
			}
		}
	}
	
	public override void longTouchEnd() {
		base.longTouchEnd();
		
		if( m_targetUIItem.Count > 0 ) {
			for(int i=0;i<m_targetUIItem.Count;i++) {
				((UIComplexLabel)m_targetUIItem[i]).tackPanelLongTouchEnd();
			}
		}
	}

	
	public override bool isFinished() {
		// The delay rule is checked first; then every target label must report showFinished, and
		// with no targets the delay result alone decides.
		bool b = base.isFinished();
		if( !b ) {
			return false;
		}
		if( m_targetUIItem.Count > 0 ) {
			for(int i=0;i<m_targetUIItem.Count;i++) {
				if( ! ((UIComplexLabel)m_targetUIItem[i]).showFinished() ) {
					return false;
				}
			}
		}
		return b;
	}
}
