/*
 * Deserializes the Resources JSON asset at _path into Config with LitJson. A missing asset only
 * logs a warning and leaves Config unchanged.
 */
using UnityEngine;
using LitJson;

public class ConfigLoader<T> {

	protected string _path;
	protected ConfigLoader(string path) {
		_path = path;
	}
	public T Config { get; private set; }

	public virtual void LoadConfig() {
		var textAsset = Resources.Load (_path) as TextAsset;
		if (textAsset != null) {
			var configContent = textAsset.text;
			this.Config = JsonMapper.ToObject<T> (configContent);
		} else {
			Debug.LogWarning ("Couldn't find config at " + _path);
		}

	}
}
