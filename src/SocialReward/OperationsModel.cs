/*
 * Turns a JSON array into OperationData objects, each tagged with its position in the array.
 */
using System;
using Boomlagoon.JSON;

namespace SocialReward
{
	public class OperationsModel
	{
		public OperationsModel() {}

		public OperationData[] Operations
		{
			get;
			set;
		}
		
		public void Create(JSONArray o)
		{
			// Expects a non-null array. Unlike BadgesModel, order is kept: element 2 lands at
			// Operations[2] with Index 2.
			int i = o.Length;
			Operations = new OperationData[i];
			
			while(i-- > 0)
			{
				Operations[i] = new OperationData();
				Operations[i].FromJSON(o[i].Obj);
                Operations[i].Index = i;
			}
		}
	}
}
