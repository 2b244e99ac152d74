/*
 * Rebuild replaces every child with rows rows, each a HorizontalLayoutGroup holding columns cells
 * cloned from cellPrefab. Rows and cells are sized through LayoutElements from the per-column and
 * per-row arrays. Cells are stored row by row, so GetCell(2, 1) with 4 columns reads index 6;
 * GetCell needs Rebuild to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITable : MonoBehaviour {
	public int columns;
	public int rows;
	public GameObject cellPrefab;
	private RectTransform[] cells;
	public float[] columnMinWidth;
	public float[] columnPreferredWidth;
	public float[] columnFlexibleWidth;
	public float[] rowMinHeight;
	public float[] rowPreferredHeight;
	public float[] rowFlexibleHeight;
	public float rowSpacing = 5;
	

	private float Sum(float[] v) {
		float sum = 0;
		foreach (float f in v) {
			sum += f;
		}
		return sum;
	}

	private void DestroyChildren(GameObject go) {
		// Walking children from last to first keeps the remaining indices valid while
		// DestroyImmediate removes each child after its own children.
		for (int i= go.transform.childCount - 1; i >= 0; i--) {
			DestroyChildren(go.transform.GetChild(i).gameObject);
			DestroyImmediate(go.transform.GetChild(i).gameObject);
		}
	}

	public void Rebuild () {
		DestroyChildren(gameObject);
		cells = new RectTransform[columns * rows];
		int id = 0;
		for (int j = 0; j < rows; j++) {
			GameObject rowGO = new GameObject("Row "+(j+1));
			RectTransform rowRT = rowGO.AddComponent<RectTransform>();
			rowRT.SetParent(transform);
			LayoutElement rowLE = rowGO.AddComponent<LayoutElement>();
			HorizontalLayoutGroup hg = rowGO.AddComponent<HorizontalLayoutGroup>();
			// Row widths are the sums of the column widths and exclude rowSpacing, which spaces
			// the cells within each row.
			rowLE.minWidth = Sum(columnMinWidth);
			rowLE.preferredWidth = Sum(columnPreferredWidth);
			rowLE.minHeight = rowMinHeight[j];
			rowLE.preferredHeight = rowPreferredHeight[j];
			hg.spacing = rowSpacing;
			for (int i = 0; i < columns; i ++) {
				cells[id] = Instantiate(cellPrefab).GetComponent<RectTransform>();
				cells[id].SetParent(rowGO.transform);
				LayoutElement le = cells[id].gameObject.AddComponent<LayoutElement>();
				le.minWidth = columnMinWidth[i];
				le.minHeight = rowMinHeight[j];
				le.preferredWidth = columnPreferredWidth[i];
				le.preferredHeight = rowPreferredHeight[j];

				id ++;
			}
			
		}

	}

	public RectTransform GetCell(int x, int y) {
		return cells[x + y*columns];
	}
}
