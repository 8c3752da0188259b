/*
 * Drives a bullet that flies flat and reacts to whatever it touches. Update moves it along target.
 * OnCollisionEnter spawns smoke and damages an opposing character or crystal by tag and team. For
 * an untagged wall, it builds a reshaped copy of the wall's mesh with GenMesh and drops it as a
 * physics piece with GenPiece, then destroys the wall. The bullet destroys itself on every
 * collision.
 */
using System.Collections.Generic;
using Hotfix;
using Model;
using UnityEngine;

public class BulletBaili : MonoBehaviour
{
    public int bulletDamage;
    public int team;
    
    /// <summary>
    /// Used as a direction, not a point: Update steps toward position + target each frame.
    /// </summary>
    public Vector3 target;

    public void Init(int bulletDamage, Vector3 target, int team)
    {
        this.bulletDamage = bulletDamage;
        this.team = team;
        this.target = target;
    }

    void Update()
    {
        // MoveTowards never passes its goal, so each frame moves 35 * deltaTime units (about 0.58
        // at 60 fps) or only target's length if shorter; y is then pinned to 1.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + target, 35*Time.deltaTime);
        transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
    }

    /// <summary>
    /// Reshapes a half-unit cube mesh. The two corners at x=0.5, y=0.5 move to the hit point's x
    /// and y, other vertices with x=0.5 go to x=0, and those with y=0.5 go to y=0. Triangles and
    /// normals are reused unchanged.
    /// </summary>
    private Mesh GenMesh(Mesh mesh, Vector3 hitPoint)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> new_vertices = new List<Vector3>();
        int[] indices = mesh.GetTriangles(0);
        List<Vector3> normals = new List<Vector3>();
        mesh.GetVertices(vertices);
        mesh.GetNormals(normals);
        foreach (Vector3 vert in vertices)
        {
            new_vertices.Add(vert);
        }

        int index = 0;
        foreach (Vector3 vert in vertices)
        {
            if (vert == new Vector3(0.5f, 0.5f, 0.5f) || vert == new Vector3(0.5f, 0.5f, -0.5f))
            {
                new_vertices[index] = new Vector3(hitPoint.x, hitPoint.y, vert.z);
            }
            else
            {
                if (vert.x == 0.5f)
                {
                    new_vertices[index] = new Vector3(0.0f, vert.y, vert.z);
                }

                if (vert.y == 0.5f)
                {
                    new_vertices[index] = new Vector3(vert.x, 0.0f, vert.z);
                }
            }

            index++;
        }

        Mesh new_mesh = new Mesh();

        new_mesh.SetVertices(new_vertices);
        new_mesh.SetTriangles(indices, 0);
        new_mesh.SetNormals(normals);

        return new_mesh;
    }

    /// <summary>
    /// Copies the wall's transform and material and adds a Rigidbody so the piece falls; the
    /// MeshCollider is convex because Unity requires that for a non-kinematic Rigidbody.
    /// </summary>
    private GameObject GenPiece(Mesh piece_mesh, MeshRenderer meshRender, Transform go)
    {
        GameObject new_piece =
            new GameObject("piece")
            {                
                transform =
                {
                    position = go.position,
                    rotation = go.rotation,
                    localScale = go.localScale
                }
            };

        new_piece.AddComponent<MeshRenderer>().material = meshRender.material;
        new_piece.AddComponent<MeshFilter>().mesh = piece_mesh;
        new_piece.AddComponent<Rigidbody>();
        new_piece.AddComponent<MeshCollider>().convex = true;
        return new_piece;
    }

    void OnCollisionEnter(Collision other)
    {
        print("baili");
        GameObject smoke = Model.IO.assetManager.LoadGameObject("tanke_baozha", false, true, AssetType.Effect);
        smoke.transform.position = other.transform.position + new Vector3(0, 6, 0);
        // Team 1 damages Enemy and Crystal tags, team 2 damages Player.
        if (other.gameObject.tag == "Enemy" && team == 1)
        {
            other.gameObject.GetComponent<EnemyCharacter>().Hit(bulletDamage);
        }

        if (other.gameObject.tag == "Player" && team == 2)
        {
            other.gameObject.GetComponent<PlayerCharacter>().Hit(bulletDamage);
        }
        
        if (other.gameObject.tag == "Crystal" && team == 1)
        {
            other.gameObject.GetComponent<Crystal>().Hit(bulletDamage);
        }

        if (other.gameObject.tag == "Untagged")//如果是墙体
        {
            // The world contact point is moved and turned into the wall's space; the scale follows.
            Vector2 hitPoint = other.transform.InverseTransformDirection(other.contacts[0].point - other.transform.position);
            // InverseTransformDirection removes only rotation, so dividing by scale gives mesh
            // units: a contact 2 units along a wall scaled 4 on x gives 0.5.
            hitPoint = new Vector2(hitPoint.x / other.gameObject.transform.localScale.x, hitPoint.y / other.gameObject.transform.localScale.y);

            try
            {
                Mesh mesh_piece = GenMesh(other.gameObject.GetComponent<MeshFilter>().mesh, hitPoint);
                GenPiece(mesh_piece, other.gameObject.GetComponent<MeshRenderer>(), other.transform);
            }
            catch (System.Exception)
            {
            }            
            // Any exception from building the piece is dropped, and the wall is destroyed either
            // way.
            Destroy(other.gameObject);
        }

        Destroy(gameObject);
    }
}
