/*
 * Shows or hides an expansion lock's canvas and sets its level label text, finding both by child
 * name in Awake.
 */
using CatCafe.Data;
using CatCafe.Managers;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using CatCafe.Enums;

namespace CatCafe.Animators
{
    public partial class ExpansionLockRenderer : MonoBehaviour, IRenderer
    {
        private Canvas _canvas;
        private Text _text;

        private void Awake()
        {
            _canvas = transform.SearchForNamedChild<Canvas>("Canvas");
            _text = _canvas.transform.SearchForNamedChild<Text>("LevelText");
        }

        public void SetLabel(string text)
        {
            _text.text = text;
        }

        public void SetVisible(bool visible)
        {
            _canvas.gameObject.SetActive(visible);
        }
    }
}
