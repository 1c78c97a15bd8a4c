using UnityEngine;
using Newtonsoft.Json;


public class TrunkDownTool
{
  

}
