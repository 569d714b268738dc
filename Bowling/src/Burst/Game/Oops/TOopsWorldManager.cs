/*
 * Keeps a rigid-body physics simulation with sweep-and-prune collision in step with scene nodes
 * built from meshes. The sphere and box factories load a mesh node, place and scale it, size a
 * collision shape from its bounds and wrap the node and a new body through AddWorldObject.
 * AddWorldObject registers the body with the physics component and the wrapper in the world object
 * list. Update steps the physics first and then pulls each body's state into its wrapper.
 * AddBoxCollider bodies go only into the physics, so they collide but have no node, wrapper or
 * per-frame sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Oops.Xna.Framework.Physics;
using Oops.Xna.Framework.Physics.CollisionSystems;
using Burst.Scene;
using Microsoft.Xna.Framework;
using Burst.Graphics;
using Oops.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Game.Oops
{
    /// <summary>
    /// TOopsWorldManager
    /// CodePlex 의 oops Physics 를 구현한 클래스
    /// </summary>
    public class TOopsWorldManager : TWorldManager
    {
        /// <summary>
        /// Every entry's Body is also in mPhysics.RigidBodies; Update walks this list, so only
        /// objects added here get their transforms refreshed from physics.
        /// </summary>
        private List<TOopsWorldObject> mWorldObjects = new List<TOopsWorldObject>();
        private PhysicsComponent mPhysics;
        /// <summary>
        /// Stays null with the single-argument constructor, and Init then builds the physics
        /// component without a callback.
        /// </summary>
        private ICollisionCallback mCollisionCallback;
        private bool mIsShowCollider = false;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="baseGame">기본 게임전달.</param>
        public TOopsWorldManager(TBaseGame baseGame)
            : base(baseGame)
        {
            Init();
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public TOopsWorldManager(TBaseGame baseGame, ICollisionCallback collisionCallback)
            : base(baseGame)
        {
            mCollisionCallback = collisionCallback;
            Init();
        }

        /// <summary>
        /// Reads mCollisionCallback, so the two-argument constructor has to assign the callback
        /// before calling Init, or the callback would never reach the physics component.
        /// </summary>
        private void Init()
        {
            if (mCollisionCallback != null)
            {
                mPhysics = new PhysicsComponent(mBaseGame, new SweepAndPruneCollisionSystem(), mCollisionCallback);
            }
            else
            {
                mPhysics = new PhysicsComponent(mBaseGame, new SweepAndPruneCollisionSystem());
            }
            mPhysics.AsyncEnabled = false;

            // 초기 Gabage 를 수집한다.
            global::System.GC.Collect();
        }

        /// <summary>
        /// 갱신한다.
        /// </summary>
        /// <param name="dt">현재 게임 타임 값.</param>
        public override void Update(float dt)
        {
            // 물리 엔진 갱신
            mPhysics.Update(mBaseGame.CurrentGameTime);
            
            // TWorldObject 의 물리 반영된 WorldTransform 업데이트.
            for (int i=0; i<mWorldObjects.Count;++i)
            {
                // Runs after the physics step so each wrapper reads this frame's body state rather
                // than last frame's.
                mWorldObjects[i].UpdateFromBody(dt);
            }
        }

        /// <summary>
        /// TGameObject 만들기 공용 클래스
        /// </summary>
        /// <param name="sceneNode">씬 노드.</param>
        /// <param name="mass">질량 값.</param>
        /// <param name="body">RigidBody</param>
        protected TOopsWorldObject AddWorldObject(TSceneNode sceneNode, float mass, RigidBody body)
        {
            // IDs come from the inherited counter and are post-incremented, so each added object
            // takes the current value and the next one gets one more.
            TOopsWorldObject gameObject = new TOopsWorldObject(mCurrentObjectID++, sceneNode, body);
            mWorldObjects.Add(gameObject);
            mPhysics.RigidBodies.Add(body);

            // Mass is used here only to mark the wrapper: zero or a negative value, e.g. 0, makes
            // it static.
            if (mass <= 0.0f)
            {
                gameObject.IsStatic = true;
            }

            return gameObject;
        }

        /// <summary>
        /// SphereObject 를 만드는 메소드
        /// </summary>
        /// <param name="name">Object 이름</param>
        /// <param name="fileID">화일명</param>
        /// <param name="transform">처음 변환 행렬</param>
        /// <param name="scale">스케일 값</param>
        public TOopsWorldObject AddSphereObject(string name, String fileID, Matrix transform, float mass, float scale)
        {
            TSceneNode sceneNode = CreateSceneNodeByMesh(name, fileID);
            Vector3 pos;
            Vector3 transformScale;
            Quaternion quat;
            // Only the translation and rotation of the matrix are used; its decomposed scale is
            // discarded in favour of the scale argument.
            transform.Decompose(out transformScale, out quat, out pos);

            sceneNode.Position = pos;
            sceneNode.Orientation = quat;
            sceneNode.SetScale(scale);
            
            CollisionSphere sphere = new CollisionSphere();
            // The radius is read from the node's bounding sphere after SetScale, so the collider
            // follows the mesh's size.
            sphere.Radius = sceneNode.BoundingSphereVolume.Radius;
            sphere.StaticFriction = 0.8f;
            sphere.DynamicFriction = 0.8f;
            sphere.Restitution = 0.8f;
            
            RigidBody body = new RigidBody();
            body.Flags = RigidBodyFlags.EnableCollisionResponse;
            body.AngularDamping = 0.1f;
            body.CollisionGroup.CollisionShapes.Add(sphere);

            // The body is given only the decomposed position; the rotation goes to the scene node
            // alone.
            body.UpdateTransform(ref pos);

            return AddWorldObject(sceneNode, mass, body);
        }

        /// <summary>
        /// SphereObject 를 만드는 메소드
        /// </summary>
        /// <param name="name">Object 이름</param>
        /// <param name="fileID">화일명</param>
        /// <param name="position">처음 위치</param>
        /// <param name="scale">스케일 값</param>
        public TOopsWorldObject AddSphereObject(string name, String fileID, float mass, Vector3 position, float scale)
        {
            TSceneNode sceneNode = CreateSceneNodeByMesh(name, fileID);

            sceneNode.Position = position;
            sceneNode.SetScale(scale);

            CollisionSphere sphere = new CollisionSphere();
            sphere.Radius = sceneNode.BoundingSphereVolume.Radius;
            sphere.StaticFriction = 0.8f;
            sphere.DynamicFriction = 0.8f;
            sphere.Restitution = 0.8f;
            // Unlike the matrix overload, this one also sets the shape's own position to the spawn
            // point.
            sphere.Position = position;
            
            RigidBody body = new RigidBody();
            body.Flags = RigidBodyFlags.EnableCollisionResponse;
            body.AngularDamping = 0.1f;
            body.CollisionGroup.CollisionShapes.Add(sphere);
            body.UpdateTransform(ref position);

            return AddWorldObject(sceneNode, mass, body);
        }

        /// <summary>
        /// BoxObject 를 만드는 메소드
        /// </summary>
        /// <param name="name">Object 이름</param>
        /// <param name="fileID">화일명</param>
        /// <param name="position">처음 위치</param>
        /// <param name="scale">스케일 값</param>
        public TOopsWorldObject AddBoxObject(string name, String fileID, float mass, Vector3 position, Matrix rotation, Vector3 scale)
        {
            TSceneNode sceneNode = CreateSceneNodeByMesh(name, fileID);

            sceneNode.Position = position;
            sceneNode.Rotation = rotation;
            sceneNode.SetScale(scale);

            // Half extents are the mesh AABB size times half the scale per axis, e.g. an AABB 2
            // units wide on X with scale.X 3 gives extent.X = 2 × 0.5 × 3 = 3.
            Vector3 extent = sceneNode.AABB.Max - sceneNode.AABB.Min;
            extent.X *= 0.5f * scale.X;
            extent.Y *= 0.5f * scale.Y;
            extent.Z *= 0.5f * scale.Z;

            CollisionBox box = new CollisionBox();
            box.Extents = extent;
            box.StaticFriction = 0.8f;
            box.DynamicFriction =0.8f;
            box.Restitution = 0.8f;
            box.Position = position;
            
            RigidBody body = new RigidBody();
            body.Flags = RigidBodyFlags.EnableCollisionResponse;
            // Besides the wrapper being marked static in AddWorldObject, a box with non-positive
            // mass also carries the Static flag on its body.
            if (mass <= 0.0f)
            {
                body.Flags |= RigidBodyFlags.Static;
            }
            body.AngularDamping = 0.1f;
            body.CollisionGroup.CollisionShapes.Add(box);
            // Boxes pass the rotation to the body as well, so the collider turns with the node.
            body.UpdateTransform(ref position, ref rotation);

            return AddWorldObject(sceneNode, mass, body);
        }

        /// <summary>
        /// 충돌 박스를 더한다.
        /// </summary>
        public void AddBoxCollider(Vector3 position, Vector3 extents)
        {
            // The argument is a full size and is halved into half extents, e.g. (4, 2, 6) becomes
            // (2, 1, 3); Vector3 is a struct, so the caller's value is not changed.
            extents.X *= 0.5f;
            extents.Y *= 0.5f;
            extents.Z *= 0.5f;

            CollisionBox box = new CollisionBox();
            box.Extents = extents;
            box.StaticFriction = 0.5f;
            box.DynamicFriction = 0.5f;
            box.Restitution = 0.5f;

            RigidBody boxBody = new RigidBody();
            // These colliders are always static and use softer 0.5 friction and restitution than
            // the 0.8 of the mesh-backed objects.
            boxBody.Flags = RigidBodyFlags.EnableCollisionResponse | RigidBodyFlags.Static;
            boxBody.AngularDamping = 0.1f;
            boxBody.CollisionGroup.CollisionShapes.Add(box);
            boxBody.UpdateTransform(ref position);
            // Not added to mWorldObjects, so RemoveWorldObject cannot take these bodies out again
            // and Update never syncs them.
            mPhysics.RigidBodies.Add(boxBody);
        }

        /// <summary>
        /// WorldObject 제거한다.
        /// </summary>
        public void RemoveWorldObject(TOopsWorldObject worldObject)
        {
            // Undoes both registrations from AddWorldObject and also detaches the node from its
            // parent so it stops being drawn.
            mPhysics.RigidBodies.Remove(worldObject.Body);
            worldObject.SceneNode.Parent.RemoveChild(worldObject.SceneNode);
            mWorldObjects.Remove(worldObject);
        }

        /// <summary>
        /// 디버깅용 BoundingBox 를 출력해준다.
        /// </summary>
        public override void DrawAllBoxBodies()
        {
            // Drawing happens only while IsShowCollider is set, and then it covers every body in
            // the physics, AddBoxCollider ones included.
            if (mIsShowCollider)
            {
                PhysicsComponent.RigidBodyCollection rigidBodies = mPhysics.RigidBodies;
                for (int i = 0; i < rigidBodies.Count; ++i)
                {
                    CollisionGroup.CollisionShapeCollection collisonShapes = rigidBodies[i].CollisionGroup.CollisionShapes;

                    for (int j = 0; j < collisonShapes.Count; ++j)
                    {
                        // Each shape's AABB is queued as line geometry, so a body with several
                        // shapes draws several boxes.
                        BoundingBox box = collisonShapes[j].AABB;
                        mBaseGame.LineManager.AddAABB(box.Min, box.Max);
                    }
                }
            }
        }

        /// <summary>
        /// 물리 엔진
        /// </summary>
        public PhysicsComponent Physics
        {
            get { return mPhysics; }
        }

        /// <summary>
        /// WorldObjects
        /// </summary>
        public List<TOopsWorldObject> WorldObjects
        {
            get { return mWorldObjects; }
        }

        /// <summary>
        /// DebugMode 를 설정해줄 수 있는 플레그 값.
        /// </summary>
        public bool IsShowCollider
        {
            get { return mIsShowCollider; }
            set { mIsShowCollider = value; }
        }
    }
}
