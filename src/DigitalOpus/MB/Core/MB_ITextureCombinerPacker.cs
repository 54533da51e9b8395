/*
 * Declares the internal contract for a packer whose CreateAtlases returns an IEnumerator, so it
 * can run as a coroutine, taking pipeline data, the combiner, packed rectangles, an atlas array,
 * editor methods and a log level.
 */
using System.Collections;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	internal interface MB_ITextureCombinerPacker
	{
		IEnumerator CreateAtlases(ProgressUpdateDelegate progressInfo, MB3_TextureCombinerPipeline.TexturePipelineData data, MB3_TextureCombiner combiner, AtlasPackingResult packedAtlasRects, Texture2D[] atlases, MB2_EditorMethodsInterface textureEditorMethods, MB2_LogLevel LOG_LEVEL);
	}
}
