/*
 * Kind of each data freeze feature, read through IDataFreezeFeatureModel.FeatureType.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
	public enum DataFreezeFeatureType 
	{
		Address,
		Version,
		Time,
		String
	}
}
