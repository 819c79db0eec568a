using UnityEngine;

/// <summary>
/// Holds three object references; Start and Update are empty, so it has no behaviour of its own.
/// </summary>
public class TtileLogoYard : MonoBehaviour {
    public GameObject CompanyLogo0001;
    public GameObject CompanyLogo0002;
    public GameObject LogoYard;

		// Use this for initialization
		void Start () {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
