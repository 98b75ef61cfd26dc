	/*
	 * A UI row that, when its main button is clicked, switches a layout element between a fixed
	 * collapsed height and the content box's height, and swaps its icon to match. ToggleExpand and
	 * SetState both lead into Resize, which updates the icon. Start applies the inspector value
	 * only if SetState has not run first.
	 */
	using UnityEngine.UI;
	using System;
	using UnityEngine;

	//example use cases: staff upgrade group/club upgrade/grouped labels in competitions categories/group related
	public class ExpandPanel : MonoBehaviour {
		[Header("Options")]
		public bool expanded = false;

		public Button mainRowBtn = null;
		public Image iconImage = null;
		public LayoutElement expandBox = null;
		public RectTransform contentBox = null;
		public float innerHeightCollapsed = 75f;
		public float collapseSpeed = 0.4f;
		public Transform titleBox = null;
		public Transform dataBox = null;

		private Boolean _initialized = false;

		void Awake(){
		}

		void Start() {
			// This is skipped when another script called SetState before Start, so that script's
			// state is not overwritten by the inspector value.
			if(!_initialized) SetState(expanded, false);
		}

		void OnEnable() {
			if(!enabled) return;
			mainRowBtn.onClick.AddListener(ToggleExpand);
		}

		void OnDisable() {
			// This clears every listener on the button, not only ToggleExpand.
			mainRowBtn.onClick.RemoveAllListeners();
		}

		public void ToggleExpand() {
			expanded = !expanded;
			Resize (true);
		}

		public void SetState(bool expanded, bool animate = true) {
			_initialized = true;
			this.expanded = expanded;
			Resize (animate);
		}

		public void SetImportant(bool importantOn, bool important) {
			// With the filter on, only unimportant panels are hidden; an important one is left as
			// it is. Turning the filter off always shows the panel.
			if(importantOn && !important) gameObject.SetActive(false);
			if(!importantOn) gameObject.SetActive(true);
		}

		private void Resize(bool animate) {
			// The expanded height is read from the content box's size at the time of the call.
			var targetHeight = expanded ? contentBox.sizeDelta.y : innerHeightCollapsed;

			if (animate) {
				expandBox.preferredHeight = targetHeight;
				expandBox.minHeight = targetHeight;
			} else {
				expandBox.preferredHeight = targetHeight;
				expandBox.minHeight = targetHeight;

			}

			SetIcon();
		}

		public void SetIcon() {
			if(!enabled) return;
			iconImage.sprite = expanded ? ConfigManager.Instance.iconsConfig.expandPanelCollapse : ConfigManager.Instance.iconsConfig.expandPanelExpand;
		}
	}
