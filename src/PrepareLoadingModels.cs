/*
 * Pairs a model with the display IDs and animation IDs to load for it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrepareLoadingModels
{
    public ModelInfo pModelInfo;
    public List<int> iDisplayIDs = new List<int>();
    public List<int> iAnis = new List<int>();
}
