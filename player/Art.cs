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

	// Unnamed assets take the last part of their path as name.
	static void Texture(string path) {
		World.RegisterResource(path, new Texture2D(1, 1));
	}

	static void Material(string path) {
		World.RegisterResource(path, new Material(Shader.Find("Standard")));
	}

	static void Sound(string path) {
		World.RegisterResource(path, AudioClip.Create("", 22050, 1, 44100, false));
	}

	static void Sprite(string path) {
		World.RegisterResource(path, UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)));
	}
}
