/*
 * Each frame, keeps one selection-list entry's image inside the scrolling panel's vertical bounds.
 * Entries wholly outside are hidden, and entries crossing an edge are cropped through
 * MapeditManager.ChangeListMesh. It expects the entry to sit two levels below the panel, with a
 * Button/Image child that carries MapeditBlockSelButton.
 */
using UnityEngine;

public class MapeditItemBase : MonoBehaviour {
	private MapeditManager manager;
	private GameObject image;
	private RectTransform rect;
	private RectTransform panel;
	private int number;
	private Mesh mesh;
	private float panelHeight;

	private void Start () {
		manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
		panel = this.transform.parent.parent.gameObject.GetComponent<RectTransform>();
		image = this.transform.FindChild("Button").FindChild("Image").gameObject;
		rect = image.GetComponent<RectTransform>();
		number = this.transform.FindChild("Button").gameObject.GetComponent<MapeditBlockSelButton>().number;
		mesh = image.GetComponent<MeshFilter>().mesh;
		// Equals twice the panel's y position; with y = 3 the height is 6, so Update's bottom edge
		// is 3 - 6 = -3.
		panelHeight = panel.position.y - (-panel.position.y);
	}
	
	private void Update () {
		Vector2 vSize = new Vector2(rect.sizeDelta.x * rect.lossyScale.x, rect.sizeDelta.y * rect.lossyScale.y);
		float top = panel.position.y;
		float bottom = panel.position.y - panelHeight;

		if(rect.position.y - vSize.y / 2f > top) {
			image.SetActive(false);
		}else if(rect.position.y + vSize.y / 2f < bottom) {
			image.SetActive(false);
		}else if(rect.position.y + vSize.y / 2f > top) {
			// Overhang in world units is divided back into local units: with the top edge at 4.5,
			// top at 4 and lossyScale.y 0.5, over is 1. The top edge is tested first, so only one
			// edge is cropped per frame.
			float over = (rect.position.y + vSize.y / 2f - top) / rect.lossyScale.y;
			manager.ChangeListMesh(number, mesh, rect.sizeDelta, 0, 0, over, 0);
			image.SetActive(true);
		}else if(rect.position.y - vSize.y / 2f < bottom) {
			float under = (bottom - (rect.position.y - vSize.y / 2f)) / rect.lossyScale.y;
			manager.ChangeListMesh(number, mesh, rect.sizeDelta, 0, 0, 0, under);
			image.SetActive(true);
		}else {
			manager.ChangeListMesh(number, mesh, rect.sizeDelta, 0, 0, 0, 0);
			image.SetActive(true);
		}
	}
}
