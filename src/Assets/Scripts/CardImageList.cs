/*
 * Packs card images into large shared atlas textures and hands out a sprite for each card, caching
 * by the card's file name. Each atlas is split into a grid of cells. Each new card takes the next
 * cell, and its sprite rect is fixed before its image has loaded. The load callback copies the
 * image's pixels into that cell. Because texture.Apply is expensive, Update calls it only when
 * applyCheck is set, and only for atlases with no loads still pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardImageList : SingletonMonoBehaviour<CardImageList> {
    /// <summary>
    /// Size of the sprite rect inside each cell: 122 by 170 pixels.
    /// </summary>
    public static int CARD_WIDTH = 188-66;
    public static int CARD_HEIGHT = 358 - 188;

    const int TEX_WIDTH = 1024;
    const int TEX_HEIGHT = 2048;

    const int CARD_IDX_WIDTH = 128;
    const int CARD_IDX_HEIGHT = 256;

    /// <summary>
    /// The grid is 1024/128 = 8 columns by 2048/256 = 8 rows, so LIST_MAX is 64 cards per atlas.
    /// </summary>
    const int COUNT_WIDTH = TEX_WIDTH / CARD_IDX_WIDTH;
    const int COUNT_HEIGHT = TEX_HEIGHT / CARD_IDX_HEIGHT;

    const int LIST_MAX = COUNT_WIDTH * COUNT_HEIGHT;

    class TextureWork {
        public Texture2D texture;
        public bool updateFlag;
        public int idxCount;
        public int loadingCount;

        public TextureWork() {
            texture = new Texture2D(TEX_WIDTH, TEX_HEIGHT, TextureFormat.ARGB32, false);
            // The atlas starts fully transparent, so cells not yet filled, and the parts of a cell
            // outside a card image, draw as nothing.
            Color[] plgPixel = new Color[TEX_HEIGHT*TEX_WIDTH];
            for(int idx=0;idx<TEX_HEIGHT*TEX_WIDTH;++idx) {
                plgPixel[idx] = new Color(0,0,0,0);
            }
            texture.SetPixels(plgPixel);
            texture.filterMode = FilterMode.Bilinear;

            idxCount = 0;
            loadingCount = 0;
        }

        public void TexApply() {
            // Skips the upload while any load into this atlas is still pending, and when nothing
            // has changed.
            if(updateFlag==false || loadingCount>0) { return; }
            texture.Apply();
            updateFlag = false;
        }

        public void DestroyWork() {
            DestroyImmediate(texture);
            texture = null;
        }

    }

    class CardImageInfo {
        public Sprite spr { get; private set; }
        public bool IsActive;
        TextureWork texWork;

        public CardImageInfo(string card_filename, TextureWork tex_work, bool async_flag) {
            texWork = tex_work;
            texWork.loadingCount++;
            // The cell comes from the atlas's next free index. For example, index 10 gives column
            // 10 % 8 = 2 and row 10 / 8 = 1, so the rect starts at (256, 256).
            int width_idx = (texWork.idxCount % COUNT_WIDTH) * CARD_IDX_WIDTH;
            int height_idx = (texWork.idxCount / COUNT_WIDTH) * CARD_IDX_HEIGHT;
            spr = Sprite.Create(texWork.texture, new Rect(width_idx,height_idx,CARD_WIDTH,CARD_HEIGHT), new Vector2(0.0f,0.0f));
            if(async_flag) {
                ResourceLoader.instance.LoadResourceAsync(card_filename, LoadFinishDelegate, CacheLevel.ProtectDress);
            }
            else {
                ResourceLoader.instance.LoadResource(card_filename, LoadFinishDelegate, CacheLevel.ProtectDress);
            }
            // Counts one more pending load and claims the cell right away, so later cards get the
            // following cells even before this load finishes.
            texWork.updateFlag = true;
            texWork.idxCount++;
        }

        public void LoadFinishDelegate(ResourceData resData) {
            IsActive = true;
            // The pending count is decremented before the error check, so a failed load still lets
            // TexApply go ahead later.
            texWork.loadingCount--;

            if (!texWork.texture || !resData.obj) {
                Debug.Log("CardImageInfo error!");
                return;
            }

            // Reads the loaded texture pixel by pixel and writes it at the sprite rect's origin,
            // using the loaded image's own width and height.
            Texture2D tgt_tex = resData.obj as Texture2D;
            Color[] dots = new Color[tgt_tex.height * tgt_tex.width];
            for (int y = 0; y < tgt_tex.height; y++) {
                for (int x = 0; x < tgt_tex.width; x++) {
                    dots[x + y * tgt_tex.width] = tgt_tex.GetPixel(x, y);
                }
            }
            texWork.texture.SetPixels( (int)spr.rect.x, (int)spr.rect.y, tgt_tex.width, tgt_tex.height, dots);
        }
    }

    TextureWork ActiveTextureWork;
    List<TextureWork> textureWorkList = new List<TextureWork>();
    Dictionary<string, CardImageInfo> cardImages = new Dictionary<string, CardImageInfo>();

    public List<Texture> debug_tex_list = new List<Texture>();
    public List<string> debug_string_list = new List<string>();

    public bool applyCheck;

    void Awake() {
        if( this != SingletonMonoBehaviour<CardImageList>.instance ) {
            Destroy(gameObject);
            return;
        }

        gameObject.AddComponent<SpriteRenderer>();
    }

    void OnDestroy() {
        ClearWork();
    }

    void Update() {
        // Update keeps applyCheck set while any atlas still has loads pending, so it retries each
        // frame until every atlas has been uploaded.
        if(applyCheck==false) {
            return;
        }
        applyCheck = false;

        foreach(TextureWork tX in textureWorkList) {
            tX.TexApply();
            if(tX.loadingCount>0) {
                applyCheck = true;
            }
        }
    }

    public void ClearWork() {
        foreach(TextureWork tX in textureWorkList) {
            tX.DestroyWork();
        }
        textureWorkList.Clear();
        cardImages.Clear();
        ActiveTextureWork = null;
    }

    CardImageInfo GetInfo(Brinotor.Card cd, bool apply) {
        string file_name = cd.CardFileName;
        if(cardImages.ContainsKey(file_name)==false) {
            // A new atlas is started when there is none yet or when the current one has used all
            // 64 cells. Older atlases stay in textureWorkList until ClearWork.
            if(ActiveTextureWork==null || ActiveTextureWork.idxCount>=LIST_MAX ) {
                ActiveTextureWork = new TextureWork();
                textureWorkList.Add(ActiveTextureWork);
                debug_tex_list.Add(ActiveTextureWork.texture);
            }
            debug_string_list.Add(file_name);
            cardImages.Add(file_name,new CardImageInfo(file_name, ActiveTextureWork, apply));
        }
        // A file name that is already cached returns the same info, so no new cell is used and no
        // new load is started.
        return cardImages[file_name];
    }

    public Sprite GetCardSprite(Brinotor.Card cd) {
        // Passing true makes the image load asynchronously.
        CardImageInfo info = GetInfo(cd, true);

        applyCheck = true;  // 即時描画のテクスチャを登録してるのでapplyをたてる。

        return info.spr;
    }

    public void SetCardAdd(Brinotor.Card cd) {
        // Loads the image synchronously and does not set applyCheck. TextureApply sets it later.
        GetInfo(cd, false);
    }

    public void TextureApply() {
        applyCheck = true;
    }
}
