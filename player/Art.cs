// Blank placeholder art (textures, materials, sounds, sprites) under the resource paths the scripts load.
using UnityEngine;

public static class Art {
	public static void RegisterAll() {
		for (int i = 0; i < 12; i++) Texture("DogFur/dog_" + i);
		Texture("DogFur/dog_cyber");
		for (int i = 0; i < 6; i++) {
			Texture("Clothes/Cloth_" + i);
			Texture("Socks/Socks_" + i);
		}
		for (int i = 0; i < 3; i++) {
			Material("Materials/Wallpapers/Wall_" + i);
			Material("Materials/Floor/Floor_" + i);
		}
		Sound("DogSounds/Bark");
		Sound("DogSounds/puppy_growl");
		for (int i = 0; i < 4; i++) Sprite("Sprites/Sign_" + i);
		Sprite("Sprites/ConfCircle");
	}

	static string LastSegment(string path) {
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	static void Texture(string path) {
		Texture2D texture = new Texture2D(1, 1);
		texture.name = LastSegment(path);
		World.RegisterResource(path, texture);
	}

	static void Material(string path) {
		Material material = new Material(Shader.Find("Standard"));
		material.name = LastSegment(path);
		World.RegisterResource(path, material);
	}

	static void Sound(string path) {
		World.RegisterResource(path, AudioClip.Create(LastSegment(path), 22050, 1, 44100, false));
	}

	static void Sprite(string path) {
		Texture2D texture = new Texture2D(1, 1);
		Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = LastSegment(path);
		World.RegisterResource(path, sprite);
	}
}
