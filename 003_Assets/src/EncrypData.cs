/*
 * On Start, encrypts the assigned XML asset's text with DataEncryption and writes it to an
 * encrypted GunSetting file under the config path.
 */
using UnityEngine;

public class EncrypData : MonoBehaviour {

    public TextAsset xmlFile;

	// Use this for initialization
	void Start () {
        string path = Contant.ConfigPath;
        string encryData = xmlFile.text;
        encryData = DataEncryption.Encrypt(encryData);
        DataEncryption.CreateTextFile(path + "/Configs/GunSetting_encrypt_Encrypt.txt",encryData);

	}
	
}
