/*
 * Tests two collision shapes for overlap and, when they touch, writes a contact normal plus one or
 * more points with their depths into the Contact. Collide picks a routine by shape type: sphere
 * against sphere, sphere against box with the sphere taken first, or box against box. Box against
 * box uses separating axes, then either face clipping or an edge-edge closest-point step. Within
 * each routine the normal points from its first shape toward its second, and each point sits
 * halfway across the overlap. The static scratch arrays carry data inside one call: BoxBox fills
 * the axes and extents that FaceContact and EdgeContact read, and FaceContact fills the points and
 * depths that AddReduced reads.
 */
using System;
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// Narrow phase: finds the contact normal and points of two shapes (spheres and turned
    /// boxes).
    /// </summary>
    internal static class CollisionDetector
    {
        // An edge axis must beat the best face axis by this much to be used, so resting faces keep
        // face contacts.
        private const float EdgeTolerance = 0.02f;

        // Scratch buffers; the simulation steps on one thread.
        private static Vector3[] sAxes0 = new Vector3[3];
        private static Vector3[] sAxes1 = new Vector3[3];
        private static float[] sExtents0 = new float[3];
        private static float[] sExtents1 = new float[3];
        /// <summary>
        /// Clipping a four-corner face against four planes adds at most one vertex per plane, so at
        /// most eight vertices ever reach these 16-slot arrays.
        /// </summary>
        private static Vector3[] sPolygon = new Vector3[16];
        private static Vector3[] sClipped = new Vector3[16];
        private static Vector3[] sPoints = new Vector3[16];
        private static float[] sDepths = new float[16];

        /// <summary>
        /// Fills the contact of two shapes and returns whether they touch.
        /// </summary>
        internal static bool Collide(Contact contact)
        {
            // Any shape that is not a sphere is cast to CollisionBox, so only these two shape
            // kinds are accepted; any other kind throws InvalidCastException at the cast.
            CollisionSphere sphere0 = contact.Shape0 as CollisionSphere;
            CollisionSphere sphere1 = contact.Shape1 as CollisionSphere;
            if (sphere0 != null && sphere1 != null)
            {
                return SphereSphere(sphere0, sphere1, contact);
            }
            if (sphere0 != null)
            {
                return SphereBox(sphere0, (CollisionBox)contact.Shape1, contact);
            }
            if (sphere1 != null)
            {
                // SphereBox takes the sphere first and reads the box from Shape1 after the first
                // Swap; the second Swap runs once its points have been added.
                contact.Swap();
                bool touching = SphereBox(sphere1, (CollisionBox)contact.Shape1, contact);
                contact.Swap();
                return touching;
            }
            return BoxBox((CollisionBox)contact.Shape0, (CollisionBox)contact.Shape1, contact);
        }

        private static bool SphereSphere(CollisionSphere sphere0, CollisionSphere sphere1, Contact contact)
        {
            Vector3 delta = sphere1.Position - sphere0.Position;
            float radii = sphere0.Radius + sphere1.Radius;
            float distanceSquared = delta.LengthSquared();
            // Touching exactly, with the distance equal to the sum of the radii, still counts,
            // with depth zero; comparing squares skips the square root for pairs that miss.
            if (distanceSquared > radii * radii)
            {
                return false;
            }

            float distance = (float)Math.Sqrt(distanceSquared);
            // Coincident centres give no direction, so a fixed up normal is used instead of
            // dividing by zero.
            contact.Normal = distance > 1e-6f ? delta * (1.0f / distance) : Vector3.Up;
            float depth = radii - distance;
            // Example: radii 1 and 1 with centres 1.5 apart give depth 0.5, and the point lies 1 -
            // 0.25 = 0.75 along the normal from sphere0, midway between the two surfaces.
            contact.AddPoint(sphere0.Position + contact.Normal * (sphere0.Radius - 0.5f * depth), depth);
            return true;
        }

        /// <summary>
        /// Sphere against box; the normal points from the sphere toward the box.
        /// </summary>
        private static bool SphereBox(CollisionSphere sphere, CollisionBox box, Contact contact)
        {
            // Right, Up and Backward are used as the box axes: dot products move a point into box
            // space, and TransformNormal brings a box-space direction back to world space without
            // translation, which is why box.Position is added separately.
            Matrix orientation = box.mOrientation;
            Vector3 delta = sphere.Position - box.Position;
            // The sphere centre in the box frame.
            Vector3 local = new Vector3(
                Vector3.Dot(delta, orientation.Right),
                Vector3.Dot(delta, orientation.Up),
                Vector3.Dot(delta, orientation.Backward));
            Vector3 extents = box.Extents;
            // Clamping each coordinate to the half-extents gives the box point nearest the sphere
            // centre; it equals the centre when the centre is inside or on the box.
            Vector3 closest = new Vector3(
                MathHelper.Clamp(local.X, -extents.X, extents.X),
                MathHelper.Clamp(local.Y, -extents.Y, extents.Y),
                MathHelper.Clamp(local.Z, -extents.Z, extents.Z));

            Vector3 outward;
            float depth;
            Vector3 surface;
            Vector3 offset = local - closest;
            float distanceSquared = offset.LengthSquared();
            // A squared offset at or below 1e-10 means the centre lies on or inside the box, where
            // the offset has no usable direction, so the inside branch handles it.
            if (distanceSquared > 1e-10f)
            {
                // The centre is outside the box.
                if (distanceSquared > sphere.Radius * sphere.Radius)
                {
                    return false;
                }
                float distance = (float)Math.Sqrt(distanceSquared);
                // Outward points from the box surface toward the sphere centre. Example: extents
                // (1,1,1), local centre (1.5,0,0) and radius 1 give closest (1,0,0), distance 0.5
                // and depth 0.5.
                outward = Vector3.TransformNormal(offset * (1.0f / distance), orientation);
                depth = sphere.Radius - distance;
                surface = box.Position + Vector3.TransformNormal(closest, orientation);
            }
            else
            {
                // The centre is inside: leave through the nearest face.
                float gapX = extents.X - Math.Abs(local.X);
                float gapY = extents.Y - Math.Abs(local.Y);
                float gapZ = extents.Z - Math.Abs(local.Z);
                Vector3 face;
                float gap;
                // Ties go to X before Y before Z, and a coordinate of exactly zero picks the
                // positive face. Example: extents (1,1,1) and local (0, 0.8, 0.1) give gaps 1, 0.2
                // and 0.9, so the +Y face is chosen with gap 0.2.
                if (gapX <= gapY && gapX <= gapZ)
                {
                    face = new Vector3(local.X < 0.0f ? -1.0f : 1.0f, 0.0f, 0.0f);
                    gap = gapX;
                }
                else if (gapY <= gapZ)
                {
                    face = new Vector3(0.0f, local.Y < 0.0f ? -1.0f : 1.0f, 0.0f);
                    gap = gapY;
                }
                else
                {
                    face = new Vector3(0.0f, 0.0f, local.Z < 0.0f ? -1.0f : 1.0f);
                    gap = gapZ;
                }
                outward = Vector3.TransformNormal(face, orientation);
                // The sphere must move by its radius plus the gap to clear the face, so radius 0.5
                // and gap 0.2 give depth 0.7; surface is the point of that face straight out from
                // the centre.
                depth = sphere.Radius + gap;
                surface = sphere.Position + outward * gap;
            }

            // Negating outward makes the normal point from the sphere toward the box, and stepping
            // half the depth inward from the box surface puts the point midway between that
            // surface and the sphere's deepest point.
            contact.Normal = -outward;
            contact.AddPoint(surface - outward * (0.5f * depth), depth);
            return true;
        }

        /// <summary>
        /// Box against box by the separating axis test, then a clipped face contact or an edge
        /// contact on the axis of least overlap.
        /// </summary>
        private static bool BoxBox(CollisionBox box0, CollisionBox box1, Contact contact)
        {
            // These calls fill the shared scratch arrays that FaceContact and EdgeContact read
            // later in this same call.
            SetBox(box0, sAxes0, sExtents0);
            SetBox(box1, sAxes1, sExtents1);
            Vector3 delta = box1.Position - box0.Position;

            // Face axes of box 0, then of box 1.
            float best = float.MinValue;
            int bestKind = 0;
            int bestIndex = 0;
            for (int i = 0; i < 3; ++i)
            {
                // Separation along an axis is the projected centre distance minus both shadows'
                // half-lengths: positive means a gap, so the boxes cannot touch and the test stops
                // at once. The largest separation found is the least overlap, the axis chosen for
                // the contact.
                float separation = Math.Abs(Vector3.Dot(delta, sAxes0[i])) - sExtents0[i] -
                    Project(sAxes0[i], sAxes1, sExtents1);
                if (separation > 0.0f)
                {
                    return false;
                }
                if (separation > best)
                {
                    best = separation;
                    bestIndex = i;
                }
            }
            for (int i = 0; i < 3; ++i)
            {
                float separation = Math.Abs(Vector3.Dot(delta, sAxes1[i])) - sExtents1[i] -
                    Project(sAxes1[i], sAxes0, sExtents0);
                if (separation > 0.0f)
                {
                    return false;
                }
                // A face of box 1 must beat the best so far by 1e-3 to be picked, so nearly equal
                // overlaps keep box 0 as the reference box.
                if (separation > best + 1e-3f)
                {
                    best = separation;
                    bestKind = 1;
                    bestIndex = i;
                }
            }

            // Edge against edge axes.
            float bestEdge = float.MinValue;
            int edge0 = 0;
            int edge1 = 0;
            Vector3 edgeAxis = Vector3.Zero;
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    Vector3 axis = Vector3.Cross(sAxes0[i], sAxes1[j]);
                    float length = axis.Length();
                    // A cross product shorter than 1e-3 means the two edges are nearly parallel,
                    // and that axis is skipped rather than normalized.
                    if (length < 1e-3f)
                    {
                        continue;
                    }
                    axis *= 1.0f / length;
                    float separation = Math.Abs(Vector3.Dot(delta, axis)) -
                        Project(axis, sAxes0, sExtents0) - Project(axis, sAxes1, sExtents1);
                    if (separation > 0.0f)
                    {
                        return false;
                    }
                    if (separation > bestEdge)
                    {
                        bestEdge = separation;
                        edge0 = i;
                        edge1 = j;
                        edgeAxis = axis;
                    }
                }
            }

            if (bestEdge > best + EdgeTolerance)
            {
                // The edge axis is turned to point from box 0 toward box 1, and the overlap
                // -bestEdge is passed as a positive depth.
                if (Vector3.Dot(delta, edgeAxis) < 0.0f)
                {
                    edgeAxis = -edgeAxis;
                }
                contact.Normal = edgeAxis;
                return EdgeContact(box0.Position, box1.Position, edge0, edge1, -bestEdge, contact);
            }

            if (bestKind == 0)
            {
                Vector3 normal = sAxes0[bestIndex];
                if (Vector3.Dot(delta, normal) < 0.0f)
                {
                    normal = -normal;
                }
                contact.Normal = normal;
                return FaceContact(box0.Position, sAxes0, sExtents0, bestIndex, normal,
                    box1.Position, sAxes1, sExtents1, contact);
            }
            else
            {
                Vector3 normal = sAxes1[bestIndex];
                // Here box 1 is the reference: its face normal is turned toward box 0 for
                // FaceContact, while the contact normal is negated back so it still points from
                // box 0 toward box 1.
                if (Vector3.Dot(delta, normal) > 0.0f)
                {
                    normal = -normal;
                }
                contact.Normal = -normal;
                return FaceContact(box1.Position, sAxes1, sExtents1, bestIndex, normal,
                    box0.Position, sAxes0, sExtents0, contact);
            }
        }

        private static void SetBox(CollisionBox box, Vector3[] axes, float[] extents)
        {
            // Copies the three axes and half-extents into parallel arrays, so axis i pairs with
            // extent i in the loops of BoxBox and its helpers.
            axes[0] = box.mOrientation.Right;
            axes[1] = box.mOrientation.Up;
            axes[2] = box.mOrientation.Backward;
            extents[0] = box.Extents.X;
            extents[1] = box.Extents.Y;
            extents[2] = box.Extents.Z;
        }

        /// <summary>
        /// Returns the half-length of a box's shadow on an axis.
        /// </summary>
        private static float Project(Vector3 axis, Vector3[] axes, float[] extents)
        {
            // Each half-extent is weighted by how far its axis lines up with the given axis; an
            // axis-aligned box with extents (1,2,3) projected on the X axis gives 1.
            return extents[0] * Math.Abs(Vector3.Dot(axis, axes[0])) +
                extents[1] * Math.Abs(Vector3.Dot(axis, axes[1])) +
                extents[2] * Math.Abs(Vector3.Dot(axis, axes[2]));
        }

        /// <summary>
        /// Clips the incident box's face most facing the reference face against that face's
        /// sides and keeps the points below it. <paramref name="normal"/> points out of the
        /// reference face toward the incident box.
        /// </summary>
        private static bool FaceContact(Vector3 center, Vector3[] axes, float[] extents, int face, Vector3 normal,
            Vector3 incidentCenter, Vector3[] incidentAxes, float[] incidentExtents, Contact contact)
        {
            // The incident face is the one whose normal is most against the reference normal.
            int incident = 0;
            // Starting below any absolute dot product guarantees one face is picked; the face most
            // parallel to the reference normal lies flattest against the reference face.
            float most = -1.0f;
            for (int i = 0; i < 3; ++i)
            {
                float alignment = Math.Abs(Vector3.Dot(incidentAxes[i], normal));
                if (alignment > most)
                {
                    most = alignment;
                    incident = i;
                }
            }
            Vector3 incidentNormal = incidentAxes[incident];
            // Flipping makes incidentNormal point back toward the reference box, so faceCenter is
            // on the side facing the reference face; u and v are half edge vectors reaching its
            // four corners.
            if (Vector3.Dot(incidentNormal, normal) > 0.0f)
            {
                incidentNormal = -incidentNormal;
            }
            Vector3 faceCenter = incidentCenter + incidentNormal * incidentExtents[incident];
            Vector3 u = incidentAxes[(incident + 1) % 3] * incidentExtents[(incident + 1) % 3];
            Vector3 v = incidentAxes[(incident + 2) % 3] * incidentExtents[(incident + 2) % 3];
            sPolygon[0] = faceCenter + u + v;
            sPolygon[1] = faceCenter - u + v;
            sPolygon[2] = faceCenter - u - v;
            sPolygon[3] = faceCenter + u - v;
            int count = 4;

            // Clip against the four side planes of the reference face.
            for (int k = 1; k < 3; ++k)
            {
                // Each side axis bounds the reference face at both ends: the first clip keeps
                // side·p at most along + extent, the second keeps it at least along - extent. The
                // arrays swap roles on each clip, so the result is back in sPolygon after the
                // loop.
                Vector3 side = axes[(face + k) % 3];
                float along = Vector3.Dot(side, center);
                float extent = extents[(face + k) % 3];
                count = Clip(sPolygon, count, side, along + extent, sClipped);
                count = Clip(sClipped, count, -side, extent - along, sPolygon);
            }

            // Keep the points under the reference face.
            float level = Vector3.Dot(normal, center) + extents[face];
            // level is the height of the reference face along the normal; a vertex at or under it
            // has non-negative depth, and its stored point is lifted by half that depth to sit
            // midway between the vertex and the face.
            int kept = 0;
            for (int i = 0; i < count; ++i)
            {
                float depth = level - Vector3.Dot(normal, sPolygon[i]);
                if (depth >= 0.0f)
                {
                    sPoints[kept] = sPolygon[i] + normal * (0.5f * depth);
                    sDepths[kept] = depth;
                    ++kept;
                }
            }
            // If clipping leaves no vertex under the face, the pair is reported as not touching,
            // even though every separating axis overlapped.
            if (kept == 0)
            {
                return false;
            }
            AddReduced(kept, contact);
            return true;
        }

        /// <summary>
        /// Keeps the part of a polygon on the side where Dot(direction, p) is at most limit.
        /// </summary>
        private static int Clip(Vector3[] input, int count, Vector3 direction, float limit, Vector3[] output)
        {
            int result = 0;
            // An empty polygon stays empty; otherwise the walk starts with the last vertex as
            // previous, so the closing edge back to vertex 0 is clipped too.
            if (count == 0)
            {
                return 0;
            }
            Vector3 previous = input[count - 1];
            float previousDistance = Vector3.Dot(direction, previous) - limit;
            for (int i = 0; i < count; ++i)
            {
                Vector3 current = input[i];
                float distance = Vector3.Dot(direction, current) - limit;
                // When an edge crosses the plane, its crossing point is written before the current
                // vertex, keeping the vertex order. Example: distances -1 then 3 give t = -1 / -4
                // = 0.25, a quarter of the way along the edge.
                if ((previousDistance <= 0.0f) != (distance <= 0.0f))
                {
                    float t = previousDistance / (previousDistance - distance);
                    output[result++] = previous + (current - previous) * t;
                }
                if (distance <= 0.0f)
                {
                    output[result++] = current;
                }
                previous = current;
                previousDistance = distance;
            }
            return result;
        }

        /// <summary>
        /// Adds at most four of the found points: the deepest, the farthest from it, and the two
        /// that span the widest area on either side of those two.
        /// </summary>
        private static void AddReduced(int count, Contact contact)
        {
            // Contact.MaxPoints caps how many points are kept; with no more points than that,
            // every point is added as it is.
            if (count <= Contact.MaxPoints)
            {
                for (int i = 0; i < count; ++i)
                {
                    contact.AddPoint(sPoints[i], sDepths[i]);
                }
                return;
            }

            // The deepest point comes first, and ties keep the earliest index.
            int first = 0;
            for (int i = 1; i < count; ++i)
            {
                if (sDepths[i] > sDepths[first])
                {
                    first = i;
                }
            }
            int second = first;
            // The point farthest from the deepest one forms the longest first pair.
            float farthest = -1.0f;
            for (int i = 0; i < count; ++i)
            {
                float distance = (sPoints[i] - sPoints[first]).LengthSquared();
                if (distance > farthest)
                {
                    farthest = distance;
                    second = i;
                }
            }
            int third = first;
            int fourth = first;
            float most = 0.0f;
            float least = 0.0f;
            Vector3 line = sPoints[second] - sPoints[first];
            for (int i = 0; i < count; ++i)
            {
                // This is twice the signed area of the triangle formed by first, second and point
                // i, seen along the contact normal: positive on one side of the line, negative on
                // the other. Third and fourth take the extreme of each side.
                float area = Vector3.Dot(contact.Normal, Vector3.Cross(line, sPoints[i] - sPoints[first]));
                if (area > most)
                {
                    most = area;
                    third = i;
                }
                if (area < least)
                {
                    least = area;
                    fourth = i;
                }
            }

            contact.AddPoint(sPoints[first], sDepths[first]);
            contact.AddPoint(sPoints[second], sDepths[second]);
            // A side with no point of non-zero area leaves its index at first, and that slot is
            // skipped so the deepest point is not added again.
            if (third != first)
            {
                contact.AddPoint(sPoints[third], sDepths[third]);
            }
            if (fourth != first)
            {
                contact.AddPoint(sPoints[fourth], sDepths[fourth]);
            }
        }

        /// <summary>
        /// One point between the closest points of the two touching edges.
        /// </summary>
        private static bool EdgeContact(Vector3 center0, Vector3 center1, int edge0, int edge1, float depth, Contact contact)
        {
            Vector3 normal = contact.Normal;

            // The edge of each box that lies furthest toward the other box.
            Vector3 point0 = center0;
            Vector3 point1 = center1;
            // For each axis other than the edge's own direction, each centre moves by a
            // half-extent to the side facing the other box, landing on the midpoint of the nearest
            // edge; box 1 moves against the normal, since the normal points toward it.
            for (int k = 0; k < 3; ++k)
            {
                if (k != edge0)
                {
                    float sign = Vector3.Dot(sAxes0[k], normal) > 0.0f ? 1.0f : -1.0f;
                    point0 += sAxes0[k] * (sign * sExtents0[k]);
                }
                if (k != edge1)
                {
                    float sign = Vector3.Dot(sAxes1[k], normal) > 0.0f ? -1.0f : 1.0f;
                    point1 += sAxes1[k] * (sign * sExtents1[k]);
                }
            }

            // Closest points of the two edge lines, kept on the edges.
            Vector3 direction0 = sAxes0[edge0];
            Vector3 direction1 = sAxes1[edge1];
            Vector3 between = point0 - point1;
            // These terms solve for the closest points of two lines with unit directions, point0 +
            // s·direction0 and point1 + t·direction1: s = (b·e - d) / (1 - b²) and t = e + s·b.
            float b = Vector3.Dot(direction0, direction1);
            float d = Vector3.Dot(direction0, between);
            float e = Vector3.Dot(direction1, between);
            float denominator = 1.0f - b * b;
            // 1 - b² is the squared sine of the angle between the edges, so pairs BoxBox keeps,
            // with cross length at least 1e-3, give about 1e-6 or more here; below that s falls
            // back to 0.
            float s = denominator > 1e-6f ? (b * e - d) / denominator : 0.0f;
            float t = e + s * b;
            // Clamping to the half-extents keeps each point on its finite edge; t was computed
            // from the unclamped s before these clamps.
            s = MathHelper.Clamp(s, -sExtents0[edge0], sExtents0[edge0]);
            t = MathHelper.Clamp(t, -sExtents1[edge1], sExtents1[edge1]);

            Vector3 closest0 = point0 + direction0 * s;
            Vector3 closest1 = point1 + direction1 * t;
            // The contact point is the midpoint of the two closest points, carrying the depth
            // BoxBox found on the edge axis; this step always reports a touch.
            contact.AddPoint((closest0 + closest1) * 0.5f, depth);
            return true;
        }
    }
}
