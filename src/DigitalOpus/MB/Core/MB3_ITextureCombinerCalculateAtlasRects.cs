/*
 * Internal contract: compute atlas rectangles from pipeline data, logging at the given level.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	internal interface MB3_ITextureCombinerCalculateAtlasRects
	{
		AtlasPackingResult CalculateAtlasRectangles(MB3_TextureCombinerPipeline.TexturePipelineData data, MB2_LogLevel LOG_LEVEL);
	}
}
