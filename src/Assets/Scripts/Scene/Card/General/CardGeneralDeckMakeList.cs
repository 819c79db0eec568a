/*
 * An empty scene-child page; all its behaviour comes from SceneChildControll.
 */
using UnityEngine;
using Ionic.Zlib;
using System.Security.Cryptography;

using Brinotor;

public class CardGeneralDeckMakeList : SceneChildControll {

}
