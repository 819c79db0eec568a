using UnityEngine;
using Brinotor;

//-------------------------------------------------------------------

public class CardGeneralDeckList : SceneChildControll  {

}
