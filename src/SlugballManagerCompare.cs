using UnityEngine;
using System.Collections;

public partial class SlugballManager
{
    /// <summary>
    /// Called on mouse release after a trace. The traced balls, shifted to their lowest row and
    /// column, form a matrix; the first shape of ShapesList with the same matrix is placed if the
    /// level accepts its type. The trace list is emptied either way.
    /// </summary>
    private void CompareShapes()
    {
        int minRow = int.MaxValue, maxRow = int.MinValue, minCol = int.MaxValue, maxCol = int.MinValue;
        foreach (Slugball slugball in selectedSlugballsList) {
            minRow = System.Math.Min(minRow, slugball.N);
            maxRow = System.Math.Max(maxRow, slugball.N);
            minCol = System.Math.Min(minCol, slugball.M);
            maxCol = System.Math.Max(maxCol, slugball.M);
        }

        // A trace wider or higher than 4 balls fits no shape matrix.
        if (selectedSlugballsList.Count > 0 && maxRow - minRow < 4 && maxCol - minCol < 4) {
            Matrix4x4 drawn = new Matrix4x4();
            foreach (Slugball slugball in selectedSlugballsList) {
                drawn[slugball.N - minRow, slugball.M - minCol] = 1;
            }

            foreach (Shape shape in this.shapeMatrixes.ShapesList) {
                if (shape.Matrix == drawn) {
                    if (CheckLevelForShapes(shape.Type)) {
                        StartCoroutine(PlaceSlugballs(selectedSlugballsList, 0.0f));

                        DrawnShape drawnShape = new DrawnShape();
                        drawnShape.drawnSlugballs = (Slugball[])selectedSlugballsList.ToArray(typeof(Slugball));
                        drawnShape.type = shape.Type;
                        drawnShape.Halo = SetHalo(shape.Type, minCol, maxCol, minRow, maxRow, shape.rotation, shapeColor);
                        drawnSlugballList.Add(drawnShape);

                        StartCoroutine(this.placeFX.PlayFX(ParticleType.PLACE_FX, selectedSlugballsList, shapeColor, 0.05f, -5f));

                        // play a random set sound, never the one played last
                        int i = Random.Range(0, as_SetSounds.Length);
                        while (i == lastSetPlayed && as_SetSounds.Length > 1) {
                            i = Random.Range(0, as_SetSounds.Length);
                        }
                        as_SetSounds[i].Play();
                        lastSetPlayed = i;

                        UpdateAll();
                    }
                    break;
                }
            }
        }

        selectedSlugballsList.Clear();
    }
}
