/// <summary>
/// Values follow declaration order, so inserting a key renumbers every key after it.
/// </summary>
public enum AchievementKey
{
    TUTORIAL_END,       // 퀘스트 멘토링 클리어
    FIRST_RUNAWAY,      // 탈주 1회
    BUY_IN_APP,         // 캐쉬 지갑 구매
    BUY_PRINCESS,       // 요정 영입
    BUY_AUTO_MINE,      // 자동 채굴 업그레이드
    REBORN,             // 환생 1회
    OPEN_MINE_3,        // 3층 무림촌 오픈
    OPEN_MINE_6,        // 6층 흑마의 성 오픈
    OPEN_MINE_9,        // 9층 요괴마루 오픈
    OPEN_MINE_12,       // 12층 자연의 숲 오픈
    OPEN_MINE_15,       // 15층 발키리 전장 오픈
    OPEN_MINE_18,       // 18층 용아동굴 오픈
    OPEN_MINE_21,       // 21층 까마귀산 오픈
    OPEN_MINE_24,       // 24층 선녀비무대회장 오픈
    OPEN_MINE_28,       // 28층 유월사 오픈
    /// <summary>
    /// Per the comments, the suffix times four is the upgrade count: 5 means 20, 20 means 80.
    /// </summary>
    WEAPON_UPGRADE_5,   // 무기 업그레이드 20 회
    WEAPON_UPGRADE_10,  // 무기 업그레이드 40 회
    WEAPON_UPGRADE_15,  // 무기 업그레이드 60 회
    WEAPON_UPGRADE_20,  // 무기 업그레이드 80 회
    MINE_UPGRADE_100,   // 광산 업그레이드 100 회
    MINE_UPGRADE_200,   // 광산 업그레이드 200 회
    MINE_UPGRADE_300,   // 광산 업그레이드 300 회
    HERO_PROMOTION_EXPERT,
    HERO_PROMOTION_MASTER,
    HERO_PROMOTION_G_MASTER,
    OPEN_MINE_30,       // 30층 판타지아 오픈
    CHANGE_MINE_1,      // 몬스터 1회 교체
}
