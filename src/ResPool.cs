/*
 * Tracks Unity resources by integer code with a reference count, where AddRes and GetRes raise the
 * count and ReturnRes lowers it. Init must run first so HeartBeat repeats every
 * HEART_BEAT_INTERVAL seconds. Once a count drops to zero or below, the entry gets MAX_LIFE
 * seconds, then HeartBeat frees it and drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ResPool {
	public const float MAX_LIFE = 5f;
	public const float HEART_BEAT_INTERVAL = 3f;
	private Dictionary<int, ResData> dataDic = new Dictionary<int, ResData>();

	public ResPool(){}

	public void Init(){
		TimerManager.Instance().RepeatCallFunc(HeartBeat, HEART_BEAT_INTERVAL, 0f, null, null);
	}

	public void AddRes(int code, UnityEngine.Object res, Type type){
		ResData data = null;
		if(!dataDic.TryGetValue(code, out data)){
			data = new ResData();
			data.res = res;
			data.res_type = type;
			dataDic[code] = data;
		}
		// Adding an existing code keeps the first stored object and type and only raises the
		// count.
		data.refCount++;
	}

	public UnityEngine.Object GetRes(int code){
		if(!dataDic.ContainsKey(code))
			return null;

		ResData data = dataDic[code];
		data.refCount++;
		return data.res;
	}

	public void ReturnRes(int code){
		if(!dataDic.ContainsKey(code))
			return;
		ResData data = dataDic[code];
		data.refCount--;
		if(data.refCount <= 0)
			data.life = MAX_LIFE;
	}

	private void HeartBeat(float deltaTime){
		List<int> lst = null;
		foreach(KeyValuePair<int, ResData> de in dataDic){
			ResData data = de.Value;
			// A GetRes before expiry raises the count again, so the entry is spared.
			if(data.refCount <= 0){
				if(data.life > 0){
					data.life -= deltaTime;
				}else{
					//凡最后摧毁对象操作都放在ResPool中
					if(data.res_type == typeof(Texture2D)){
						UnityEngine.Object.Destroy(data.res);
						data.res = null;
					}else if(data.res_type == typeof(AudioClip)){
						UnityEngine.Object.Destroy(data.res);
						data.res = null;
					}else if(data.res_type == typeof(AssetBundle) ){
						AssetBundle ab = data.res as AssetBundle;
						if(ab != null){
							ab.Unload(true);
						}
					}

					// Keys are collected and removed after the loop, since changing the dictionary
					// while enumerating it throws.
					if(lst == null)
						lst = new List<int>();
					lst.Add(de.Key);
				}
			}
		}
		if(lst != null){
			for(int i = 0; i < lst.Count; ++i)
				dataDic.Remove(lst[i]);
		}
	}

	public class ResData{
		public UnityEngine.Object res;
		public Type res_type;
		public int refCount = 0;
		public float life;
	}
}
