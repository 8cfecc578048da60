#!/bin/bash
# Stand-in for the game's content host (cache.label.example): fills CONTENT_FOLDER/artist_r/data/ with the
# sample media under every name that DownLoadScene and DownLoadScene2 download.
set -e
[ $# -eq 1 ] || { echo "usage: bash fill.sh CONTENT_FOLDER" >&2; exit 2; }
media="$(cd "$(dirname "$0")/media" && pwd)"
data="$1/artist_r/data"
mkdir -p "$data"
for ext in ogv mp3; do
	# DownLoadScene: the comment, live and end movies and sounds of the seven markers.
	for name in member1_{before,live,after}_141226 member{2..7}_{before,live,after}_data; do
		cp "$media/short.$ext" "$data/$name.$ext"
	done
	# DownLoadScene2: the relay lives; 30 s reach the relay's first model change at 25.2 s.
	for name in 1_2 1_2_3 1_2_3_4 1_2_3_4_5 1_2_3_4_5_6 1_2_3_4_5_6_7; do
		cp "$media/relay.$ext" "$data/${name}_live.$ext"
	done
done
# The eighth marker's live plays these two until the game cuts it at 17.25 s.
cp "$media/relay.ogv" "$data/member1_live_141226.ogv"
cp "$media/relay.mp3" "$data/member0_live_inst.mp3"
