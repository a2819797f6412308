/*
 * UI graphic that draws nothing, because OnPopulateMesh clears the mesh, while remaining maskable.
 */
using UnityEngine;

public class EmptyTarget : UnityEngine.UI.MaskableGraphic
{
	protected EmptyTarget()
	{
		useLegacyMeshGeneration = false;
	}

	protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper toFill)
	{
		toFill.Clear();
	}

	public void DebugMessage()
	{
		Utils.DebugMessage("点到了！");
	}
}
