/*
 * Builds the character-creation scene as one root object carrying CreateCharacter, wiring its name
 * field, error text and portrait, presetting the portrait's face dictionary to fixed part choices,
 * and adding a Create button that calls createCharacter.
 */
using static Play.Ui;

namespace Play
{
    /// <summary>The scene "characterCreate": a name field, its error text and the face data (Portrait).</summary>
    internal static class CharacterCreateScene
    {
        public static void Build()
        {
            var root = Obj("CharacterCreate");
            var create = root.AddComponent<CreateCharacter>();
            create.nameField = Field(root, "NameField");
            create.errorText = Txt(root, "ErrorText");

            var portrait = Obj("Portrait", root);
            var face = portrait.AddComponent<Portrait>().dict;
            face["skin"] = "1";
            face["hair"] = "2";
            face["eyes"] = "1";
            face["mouth"] = "3";
            create.portrait = portrait;

            Btn(root, "Create", create.createCharacter, "Create character");
        }
    }
}
