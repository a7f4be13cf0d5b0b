/*
 * Draws a drop shadow under a TextMesh by creating a second TextMesh as its child. The shadow
 * copies the base text's settings, and the setters keep text and colours in step. Awake must run
 * before any setter, because it creates the shadow object.
 */
using UnityEngine;
 
public class ShadowedTextMesh : MonoBehaviour {
    TextMesh _baseText;
    TextMesh _shadowText;
    
    public Vector2 ShadowTextOffset = new Vector2(-0.15f, -0.15f);
    
    [HideInInspector]
    public Color BaseColor;
    public Color ShadowColor;
    
    void Awake()
    {
        _baseText = GetComponent<TextMesh>();
        // The shadow is its own GameObject, parented to the base text below so it moves with it.
        GameObject shadowTextObject = new GameObject("ShadowText");
        _shadowText = shadowTextObject.AddComponent<TextMesh>();
        
        // Settings are copied before the shadow colour is set below, which overrides the copied
        // base colour.
        RefreshShadowText();
        
        BaseColor = _baseText.color;
        
        _shadowText.transform.SetParent(_baseText.transform);
        _shadowText.text = _baseText.text;
        _shadowText.color = ShadowColor;
        // The offset is local to the base text, so the default (-0.15, -0.15) puts the shadow
        // below and to the left.
        _shadowText.transform.localPosition = ShadowTextOffset;
        _shadowText.transform.localScale = _baseText.transform.localScale;
    }
    
    void Start()
    {
    }
 
    public void SetText(string newText)
    {
        _shadowText.text = _baseText.text = newText;
    }
    
    public void SetBaseColor(Color newColor)
    {
        _baseText.color = BaseColor = newColor;
    }
    
    public void SetShadowColor(Color newColor)
    {
        _shadowText.color = ShadowColor = newColor;
    }
    
    public void SetShadowFont(Font f)
    {
        _shadowText.font = f;
        MeshRenderer meshRenderer = _shadowText.GetComponentInChildren<MeshRenderer>();
        // TextMesh draws with its font's material, so the renderer's material is switched along
        // with the font.
        meshRenderer.material = _shadowText.font.material;
    }
    
    public void SetShadowFontMaterial(Material m)
    {
        _shadowText.font.material = m;
    }
    
    private void RefreshShadowText()
    {
    	_shadowText.color = _baseText.color;
        _shadowText.alignment = _baseText.alignment;
        _shadowText.anchor = _baseText.anchor;
        _shadowText.characterSize = _baseText.characterSize;
        _shadowText.font = _baseText.font;
        _shadowText.fontSize = _baseText.fontSize;
        _shadowText.fontStyle = _baseText.fontStyle;
        _shadowText.lineSpacing = _baseText.lineSpacing;
        _shadowText.offsetZ = _baseText.offsetZ;
        _shadowText.richText = _baseText.richText;
        _shadowText.tabSize = _baseText.tabSize;

        // Overrides the offsetZ copied above so the shadow sits one unit further along z than the
        // base text.
        _shadowText.offsetZ = _baseText.offsetZ + 1;
        _shadowText.GetComponent<MeshRenderer>().sortingLayerName = GetComponent<MeshRenderer>().sortingLayerName;
        
        MeshRenderer meshRenderer = _shadowText.GetComponentInChildren<MeshRenderer>();
        meshRenderer.material = _baseText.font.material;
    }
}
